/*
 * Drives one artifact's upgrade button. Start derives the current level-up cost from the
 * artifact's tier and level, collects the row's labels, pushes the artifact's option value into
 * DataMgr and fills the labels. Each frame, Update recolours the button by whether the artifact is
 * maxed or the artifact currency falls short, and it plays the brief scale pop. OnClick spends the
 * currency, raises the level, grows the cost by 2.2, recomputes the value and tap damage, then
 * hands the artifact to DataMgr and refreshes the labels. The Info setter must be called before
 * Start, which reads the artifact without a null check.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArtifactUpGrade : MonoBehaviour 
{
    private UISprite            m_ButtonSprite                  = null;
    private Artifact            m_Artifact                      = null;
    /// <summary>
    /// Labels of the parent row and of this button, keyed by GameObject name; RenewalLabel looks up
    /// Name, LevelValue, CurrentValue, Cost and Option, and LevelUp once maxed.
    /// </summary>
    private Dictionary<string, UILabel> m_DicLabel              = new Dictionary<string, UILabel>();

    protected float             m_fScailTimer                   = 0.0f;
    protected bool              m_bScailMove                    = false;

    private int                 m_iLevelUpCost                  = 10;
    
    public Artifact Info
    {
        set
        {
            m_Artifact = value;
        }
    }

	// Use this for initialization
	void Start ()
    {
        // Cost starts at the tier and is multiplied by 2.2 for each level already owned,
        // truncating at each step: tier 3 at level 2 goes 3, then 6, then 13.
        m_iLevelUpCost = m_Artifact.m_tInfo.m_iTier;
        for (int i = 0; i < m_Artifact.m_iArtifactLevel; ++i)
        {
            m_iLevelUpCost = (int)(m_iLevelUpCost * 2.2f);
        }
        
        m_ButtonSprite = gameObject.GetComponent<UISprite>();
        if (m_ButtonSprite != null)
        {
            m_ButtonSprite.spriteName = "Button_6";
        }

        transform.parent.FindChild("Portrait").GetComponent<UISprite>().spriteName = "Artifact_Potrati_" + m_Artifact.m_tInfo.m_iArtifactNumber.ToString();


        Transform parentTr = transform.parent;
        int iCount = parentTr.childCount;

        // Dictionary.Add throws on a repeated key, so label names must be unique across the
        // parent's children and this object's children.
        for(int i = 0; i < iCount; ++i)
        {
            if(parentTr.GetChild(i).GetComponent<UILabel>() != null)
            {
                m_DicLabel.Add(parentTr.GetChild(i).name, parentTr.GetChild(i).GetComponent<UILabel>());
            }
        }

        iCount = transform.childCount;

        for (int i = 0; i < iCount; ++i)
        {
            if (transform.GetChild(i).GetComponent<UILabel>() != null)
            {
                m_DicLabel.Add(transform.GetChild(i).name, transform.GetChild(i).GetComponent<UILabel>());
            }
        }

        SingletonMonoBehaviour<DataMgr>.Instance.SetOptionValue(m_Artifact.m_tInfo.m_eOptionType, m_Artifact.m_iCurrntValue);

        transform.parent.FindChild("Portrait").GetComponent<CallArtifactInfo>().ArtifactName = m_Artifact.m_tInfo.m_strName;

        RenewalLabel();
	}

    void Update()
    {
        SetScailAnimation();

        // Sprite priority is maxed first, then unaffordable, otherwise the normal sprite; OnClick
        // uses the same two checks to refuse an upgrade.
        if(m_Artifact.m_iArtifactLevel >= m_Artifact.m_tInfo.m_iMaxLevel)
        {
            m_ButtonSprite.spriteName = "Button_9";
        }
        else if(SingletonMonoBehaviour<DataMgr>.Instance.Artifact < m_iLevelUpCost)
        {
            m_ButtonSprite.spriteName = "Button_8";
        }
        else
        {
            m_ButtonSprite.spriteName = "Button_6";
        }
    }

    void SetScailAnimation()
    {
        if (m_bScailMove)
        {
            m_fScailTimer += Time.deltaTime;

            // Scale grows linearly from about 0.9 toward 1.0 over 0.1 seconds, then snaps to
            // exactly 1 and the animation stops.
            if (m_fScailTimer < 0.1f)
            {
                transform.localScale = new Vector3(0.9f + m_fScailTimer, 0.9f + m_fScailTimer, 1f);
            }
            else
            {
                m_bScailMove = false;
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }

    void OnClick()
    {
        if(m_Artifact.m_iArtifactLevel >= m_Artifact.m_tInfo.m_iMaxLevel)
        {
            return;
        }

        if(SingletonMonoBehaviour<DataMgr>.Instance.Artifact < m_iLevelUpCost)
        {
            return;
        }

        m_bScailMove = true;

        SingletonMonoBehaviour<DataMgr>.Instance.Artifact = SingletonMonoBehaviour<DataMgr>.Instance.Artifact - m_iLevelUpCost;
        m_Artifact.m_iArtifactLevel++;
        // Cost compounds the same way as in Start, so it stays equal to what Start would derive
        // for the new level.
        m_iLevelUpCost = (int)(m_iLevelUpCost * 2.2f);
        
        m_Artifact.m_iCurrntValue = m_Artifact.m_iCurrntValue + m_Artifact.m_tInfo.m_iIncreaseValue;
        // Tap damage is the base tap damage times the level, not a running total like the option
        // value on the line above.
        m_Artifact.m_iCurrentTapDamage = m_Artifact.m_tInfo.m_iBaseTapDamage * m_Artifact.m_iArtifactLevel;

        SingletonMonoBehaviour<DataMgr>.Instance.RenewlArtifact(m_Artifact);

        RenewalLabel();
    }

    void RenewalLabel()
    {
        m_DicLabel["Name"].text = m_Artifact.m_tInfo.m_strName;
        m_DicLabel["LevelValue"].text = m_Artifact.m_iArtifactLevel.ToString();
        m_DicLabel["CurrentValue"].text = m_Artifact.m_iCurrentTapDamage.ToString() + "%";

        if (m_Artifact.m_iArtifactLevel < m_Artifact.m_tInfo.m_iMaxLevel)
        {
            m_DicLabel["Cost"].text = m_iLevelUpCost.ToString();
            // Abs drops the sign of the per-level increase, so a negative increase is still shown
            // as a plus percentage.
            int iValue = m_Artifact.m_tInfo.m_iIncreaseValue;
            iValue = System.Math.Abs(iValue);
            m_DicLabel["Option"].text = "+" + iValue + "%";
        }
        else
        {
            m_DicLabel["Cost"].text = "MAX";
            m_DicLabel["Option"].text = string.Empty;
            m_DicLabel["LevelUp"].text = "LEVEL";
        }
    }
}
