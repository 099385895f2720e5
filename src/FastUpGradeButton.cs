/*
 * Bulk-upgrade button that buys 10 or 100 levels at once, for either the player or a savant. The
 * type comes from FastUpGradeBridge. Every frame SetSprite recomputes the total cost from the
 * level held on the "UpGradeButton" object, shows it in the cost label if one exists, and picks a
 * sprite depending on whether gold covers it. A click plays the press-scale animation, keeps the
 * bridge visible, and forwards the level count to the matching upgrade component.
 */
using UnityEngine;

public class FastUpGradeButton : MonoBehaviour {
    public enum BUTTON_TYPE
    {
        TYPE_NONE = 0,
        PLAYERSKILL_BUTTON_10,
        PLAYERSKILL_BUTTON_100,
        SAVANT_BUTTON_10,
        SAVANT_BUTTON_100
    }

    float m_fScailTimer = 0.0f;
    double m_dCost = 0.0;

    bool m_bScailMove = false;

    BUTTON_TYPE m_eType = BUTTON_TYPE.TYPE_NONE;

    GameObject m_ObjUpGradeButton = null;

    UILabel m_LabelCost = null;
    
    // Use this for initialization
	void Start () 
    {
        // Two levels up is the object holding the single-level upgrade button, whose level and
        // base cost drive the totals here.
        m_ObjUpGradeButton = transform.parent.parent.FindChild("UpGradeButton").gameObject;

        // A button without a "CostLabel" child still works; only the cost text is skipped.
        if (transform.FindChild("CostLabel") == null)
            return;

        m_LabelCost = transform.FindChild("CostLabel").GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        SetSprite();

        if (m_bScailMove == true)
        {
            m_fScailTimer += Time.deltaTime;

            if (m_fScailTimer < 0.1f)
            {
                transform.localScale = new Vector3(0.9f + m_fScailTimer, 0.9f + m_fScailTimer, 1.0f);
            }
            else
            {
                m_bScailMove = false;
                transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
        }
	}

    /// <summary>
    /// Does nothing until Start has found the upgrade button; TYPE can call this before Start has
    /// run.
    /// </summary>
    void SetSprite()
    {
        if (m_ObjUpGradeButton == null)
            return;

        if ( m_eType == BUTTON_TYPE.SAVANT_BUTTON_10 || m_eType == BUTTON_TYPE.SAVANT_BUTTON_100 )
        {
            int iSavantLv = m_ObjUpGradeButton.GetComponent<SavantUpGrade>().LEVEL;
            double dBaseSavantCost = m_ObjUpGradeButton.GetComponent<SavantUpGrade>().BASE_COST;

            if (m_eType == BUTTON_TYPE.SAVANT_BUTTON_10)
            {
                m_dCost = 0.0;
                for (int i = 0; i < 10; ++i)
                {
                    // Sums the price of each of the next N levels, each being the base cost times
                    // 1.062 raised to that level and rounded up on its own; e.g. at level 0 with a
                    // base cost of 10 the first two terms are 10 and ceil(10.62) = 11.
                    m_dCost += System.Math.Ceiling(dBaseSavantCost * System.Math.Pow(1.062, iSavantLv + i));
                }
            }
            else
            {
                m_dCost = 0.0;
                for (int i = 0; i < 100; ++i)
                {
                    m_dCost += System.Math.Ceiling(dBaseSavantCost * System.Math.Pow(1.062, iSavantLv + i));
                }
            }

            if (SingletonMonoBehaviour<DataMgr>.Instance.Gold < m_dCost)
            {
                GetComponent<UISprite>().spriteName = "AddButton_8";
            }
            else
            {
                GetComponent<UISprite>().spriteName = "AddButton_5";
            }
        }
        else
        {
            int iPlayerLv = m_ObjUpGradeButton.GetComponent<PlayerUpGrade>().LEVEL;

            if (m_eType == BUTTON_TYPE.PLAYERSKILL_BUTTON_10)
            {
                m_dCost = 0.0f;
                for (int i = 0; i < 10; ++i)
                {
                    // Each term is about 1.71 times (1.068^level − 1) / 0.068, the geometric sum 1
                    // + 1.068 + … over level terms, rounded up; e.g. level 1 gives ceil(1.71) = 2
                    // and level 2 gives ceil(1.71 × 2.068) = ceil(3.536…) = 4.
                    m_dCost += System.Math.Ceiling(1.71 * (1 - System.Math.Pow(1.068, (iPlayerLv + i))) / -0.068000000000000060);
                }
            }
            else
            {
                m_dCost = 0.0;
                for (int i = 0; i < 100; ++i)
                {
                    m_dCost += System.Math.Ceiling(1.71 * (1 - System.Math.Pow(1.068, (iPlayerLv + i))) / -0.068000000000000060);
                }
            }

            // The sprite is the only gold check in this class; OnClick calls FastUpGrade whatever
            // sprite is shown.
            if (SingletonMonoBehaviour<DataMgr>.Instance.Gold < m_dCost)
            {
                GetComponent<UISprite>().spriteName = "AddButton_8";
            }
            else
            {
                GetComponent<UISprite>().spriteName = "AddButton_4";
            }
        }

        if (m_LabelCost != null)
        {
            m_LabelCost.text = SingletonMonoBehaviour<DataMgr>.Instance.ConvertFormatString(m_dCost);
        }
    }

    void OnClick()
    {
        // Scail Animation
        m_bScailMove = true;
        m_fScailTimer = 0.0f;

        // Resets the bridge's hide timer, so the buttons stay up for another three seconds after
        // each use.
        transform.parent.GetComponent<FastUpGradeBridge>().CheckTime = 0.0f;

        switch (m_eType)
        {
            case BUTTON_TYPE.PLAYERSKILL_BUTTON_10:
                transform.parent.parent.FindChild("UpGradeButton").GetComponent<PlayerUpGrade>().FastUpGrade(10);
                break;
            case BUTTON_TYPE.PLAYERSKILL_BUTTON_100:
                transform.parent.parent.FindChild("UpGradeButton").GetComponent<PlayerUpGrade>().FastUpGrade(100);
                break;
            case BUTTON_TYPE.SAVANT_BUTTON_10:
                transform.parent.parent.FindChild("UpGradeButton").GetComponent<SavantUpGrade>().FastUpGrade(10);
                break;
            case BUTTON_TYPE.SAVANT_BUTTON_100:
                transform.parent.parent.FindChild("UpGradeButton").GetComponent<SavantUpGrade>().FastUpGrade(100);
                break;
        }
    }

    /// <summary>
    /// Refreshes the sprite and cost at once, so the button does not show values from its previous
    /// type for a frame.
    /// </summary>
    public BUTTON_TYPE TYPE
    {
        set
        {
            m_eType = value;
            SetSprite();
        }
    }
}
