/*
 * Runs one row of the player upgrade list, and the inherited index picks its behaviour. Index 0 is
 * the player level, which feeds tap damage and supports long-press fast upgrading. Indices 1 to 6
 * are skills bought with gold, and index 7 opens the reincarnation popup. Start wires the
 * fast-upgrade bridge, portrait and labels, then InitSkillValue loads the saved level from DataMgr
 * and computes cost and value. Each level change follows the same order: change the level and
 * gold, recompute through SkillLevelUP, store the result with SetSkillValue, then refresh the text
 * with RenewalLabel.
 */
using UnityEngine;

public class PlayerUpGrade : UpGradeButton 
{
    private GameObject m_FastButtonBridge     = null;
    private UISprite   m_ButtonSprite         = null;
    private UISprite   m_PortraitSprite       = null;

    private string      m_strSkillDescPrev;
    private string      m_strSkillDescPost;
    
    /// <summary>
    /// Level-zero cost and value for skills 1 to 6, kept so that SkillLevelUP can rebuild the cost
    /// and value from the level alone.
    /// </summary>
    private double      m_dBaseCost             = 0;
    private double      m_dBaseValue            = 0;


    /// <summary>
    /// Growth ratio of the player-level cost series; FastUpGrade repeats the formula SkillLevelUP
    /// uses, so batched prices match the single-upgrade prices.
    /// </summary>
    private static readonly double m_dUpGradeRatio    = 1.068;

    public static readonly int iPlayerMaxLevel = 9999;


	// Use this for initialization
	void Start ()
    {
        m_FastButtonBridge = transform.parent.FindChild("ButtonBridge").gameObject;
        m_FastButtonBridge.GetComponent<FastUpGradeBridge>().SetSpriteType(FastUpGradeBridge.BRIDGE_TYPE.PLAYERSKILL_BRIDGE);

        m_ButtonSprite = gameObject.GetComponent<UISprite>();
        m_ButtonSprite.spriteName = "Button_4";

        transform.parent.FindChild("Portrait").GetComponent<CallPlayerSkillInfo>().Index = m_iIndex;

        FindLabel();

        InitSkillValue();
	}


    void InitSkillValue()
    {
        // Skills default to a cap of 10; index 0 raises it to iPlayerMaxLevel and index 3 lowers
        // it to 5.
        m_iMaxLevel = 10;
        switch(m_iIndex)
        {
            case 0:
                SetSkillInfo("삽질왕", "탭데미지 ", "증가", 2, 2, 2);
                m_iLevel = SingletonMonoBehaviour<DataMgr>.Instance.PlayerLevel;
                m_dCurrntValue = SingletonMonoBehaviour<DataMgr>.Instance.PlayerAtt;
                m_iMaxLevel = iPlayerMaxLevel;
                break;
            case 1:
                SetSkillInfo("폭풍 삽질", "탭데미지의 ", "배 강타 공격", 542000, 150, 10);
                break;
            case 2:
                SetSkillInfo("무한의 삽", "초당 ", "개의 삽 공격", 776200000, 10, 5);
                break;
            case 3:
                SetSkillInfo("예리한 삽", "크리티컬 확률 ", "% 증가", 4400000000, 20, 4);
                m_iMaxLevel = 5;
                break;
            case 4:
                SetSkillInfo("노동의 노래", "서번트의 공격속도 ", "% 증가", 2.95E11, 150, 20);
                break;
            case 5:
                SetSkillInfo("분노의 삽질", "탭데미지 ", "% 만큼 증가", 5.849584E12, 170, 10);
                break;
            case 6:
                SetSkillInfo("성배", "탭을 할때마다 ", "% 골드 획득", 1.29584E15, 20, 5); 
                break;
            case 7:
                SetSkillInfo("환생", "환생", string.Empty, 0, 10, 3);
                break;
        }
        // Skills 1 to 6 are stored in DataMgr at slot index minus one; index 7 keeps level 0.
        if (m_iIndex != 0 && m_iIndex != 7)
        {
            m_iLevel = SingletonMonoBehaviour<DataMgr>.Instance.GetSkillLevel(m_iIndex - 1);
        }

        transform.parent.FindChild("Portrait").GetComponent<UISprite>().spriteName = "PlayerSkill_Portrait_" + m_iIndex;
        SkillLevelUP();
        RenewalLabel();
    }

	// Update is called once per frame
	void Update () 
    {
	    if(m_iIndex == 7)
        {
            if (SingletonMonoBehaviour<DataMgr>.Instance.PlayerLevel < 600)
            {
                m_ButtonSprite.spriteName = "Button_8";
            }
            else
            {
                m_ButtonSprite.spriteName = "Button_9";
            }

            return;
        }

        // The checks run in order, so an unaffordable row shows Button_8 even at level 0 or at the
        // cap.
        if (m_dLevelUPCost > SingletonMonoBehaviour<DataMgr>.Instance.Gold)
        {
            m_ButtonSprite.spriteName = "Button_8";
        }
        else if (m_iLevel == 0)
        {
            m_ButtonSprite.spriteName = "Button_9";
        }
        else if (m_iLevel >= m_iMaxLevel)
        {
            m_ButtonSprite.spriteName = "Button_5";
        }
        else
        {
            m_ButtonSprite.spriteName = "Button_4";
        }

        // Only the player-level row animates and tracks long presses; for the skill rows, this
        // Update never plays out the scale flag that UpdateFastUpGrade sets.
        if(m_iIndex != 0)
        {
            return;
        }

        SetScailAnimation();
        SetFastUpGrade(m_FastButtonBridge);
	}

    void SetSkillInfo(string _strName, string _strSkillDescPrev, string _strSkillDescPost, double _dCost, double _dBasdValue, double _dOptionValue)
    {
        m_strName = _strName;
        m_strSkillDescPrev = _strSkillDescPrev;
        m_strSkillDescPost = _strSkillDescPost;
        m_dLevelUPCost = _dCost;
        m_dBaseValue = _dBasdValue;
        m_dIncreaseOptionValue = _dOptionValue;
        m_dBaseCost = _dCost;
    }

    void OnPress(bool _bDown)
    {
        if (m_iIndex != 0)
        {
            return;
        }

        // Long presses count only for the player-level row and only below its cap; otherwise the
        // press state is not recorded.
        if (m_iLevel < m_iMaxLevel)
        {
            SetPress(_bDown);
        }
    }

    void OnClick()
    {
        if (audio != null && SingletonMonoBehaviour<SoundMgr>.Instance.EFFECT_SOUND == true)
        {
            audio.Play();
        }

        // A press held for longer than 0.5 seconds is taken as the long press for fast upgrading,
        // so the click on release is ignored.
        if (UpdateFastUpGrade() == false)
        {
            return;
        }

        if(m_iIndex == 7)
        {
            Reincarnation();
            return;
        }

        if (m_dLevelUPCost > SingletonMonoBehaviour<DataMgr>.Instance.Gold || m_iLevel >= m_iMaxLevel)
        {
            return;
        }

        GameObject effectobj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("UpGradeEffect")) as GameObject;
        effectobj.GetComponent<Effect>().Position = new Vector3(0, 86, 0);
        effectobj.GetComponent<Effect>().Scale = new Vector3(1.3f, 1.3f, 1);

        // Gold is deducted at the price computed for the old level, before SkillLevelUP computes
        // the price of the next one.
        m_iLevel += 1;
        SingletonMonoBehaviour<DataMgr>.Instance.Gold -= m_dLevelUPCost;

        SkillLevelUP();
        SingletonMonoBehaviour<DataMgr>.Instance.SetSkillValue(m_iIndex, m_iLevel, m_dCurrntValue);
        RenewalLabel();
    }

    void Reincarnation()
    {
        if (SingletonMonoBehaviour<DataMgr>.Instance.PlayerLevel < 600)
        {
            return;
        }

        GameObject popupObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("ReincarnationPopup")) as GameObject;

        GameObject popupWindowObj = GameObject.Find("PopupWindow").gameObject;
        // Setting parent keeps the world transform, so the local position and scale are reset to
        // centre the popup at its natural size inside PopupWindow.
        popupObj.transform.parent = popupWindowObj.transform;
        popupObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        popupObj.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    void SkillLevelUP()
    {
        if (m_iIndex == 0)
        {
            SingletonMonoBehaviour<DataMgr>.Instance.PlayerLevel = m_iLevel;
            // The next level's cost is the geometric sum 1.71 × (1 − 1.068^L) / (1 − 1.068),
            // rounded up: level 1 gives 1.71, which rounds to 2, and level 2 gives about 3.54,
            // which rounds to 4.
            m_dLevelUPCost = System.Math.Ceiling(1.71 * (1 - System.Math.Pow(m_dUpGradeRatio, m_iLevel)) / (1 - m_dUpGradeRatio));
            // Notice : 클라 Att update
            m_dCurrntValue = System.Math.Ceiling(m_iLevel * System.Math.Pow(1.053, m_iLevel));
            // Attack is ceil(L × 1.053^L), and the shown increase is the next level's attack minus
            // this one: level 1 gives 2 and level 2 gives ceil(2.22) = 3, so the increase shown at
            // level 1 is 1.
            m_dIncreaseOptionValue = System.Math.Ceiling((m_iLevel + 1) * System.Math.Pow(1.053, m_iLevel + 1)) - m_dCurrntValue;
        }
        else
        {
            // Skill cost multiplies its base by 175.5784 per level; the value is the base at
            // levels 0 and 1, then grows by the increase for each extra level, so skill 1 at level
            // 3 has 150 + 10 × 2 = 170.
            m_dLevelUPCost = System.Math.Ceiling(m_dBaseCost * System.Math.Pow(175.5784, m_iLevel));
            if (m_iLevel == 0)
            {
                m_dCurrntValue = m_dBaseValue + (m_dIncreaseOptionValue * m_iLevel);
            }
            else
            {
                m_dCurrntValue = m_dBaseValue + (m_dIncreaseOptionValue * (m_iLevel - 1));
            }
        }
    }

    public void FastUpGrade(int _iValue)
    {
        double dGold = SingletonMonoBehaviour<DataMgr>.Instance.Gold;

        double dResult = 0;

        // Clamps the requested count to the levels left before the cap.
        if(m_iLevel + _iValue > m_iMaxLevel)
        {
            _iValue = m_iMaxLevel - m_iLevel;
        }
        
        // Tries the largest count first and lowers it by one until the summed price of levels L to
        // L + count − 1 is strictly below the gold. At level 1 with 5 gold and a count of 2, the
        // sum 2 + 4 = 6 fails and a count of 1 costing 2 succeeds, which ends at level 2 with 3
        // gold.
        for(; _iValue > 0 ; --_iValue)
        {
            double dPrice = 0;
            for(int j = 0; j < _iValue; ++j)
            {
                dPrice += System.Math.Ceiling(1.71 * (1 - System.Math.Pow(m_dUpGradeRatio, (double)m_iLevel + j)) / (1 - m_dUpGradeRatio));
            }
            dResult = dPrice;
            if (dGold > dResult)
            {
                break;
            }
        }

        // When no count is affordable, the loop ends at 0 with the one-level price still in
        // dResult, so dResult is cleared and the gold stays unchanged.
        if (_iValue <= 0)
        {
            dResult = 0;
        }

        m_iLevel += _iValue;
        SingletonMonoBehaviour<DataMgr>.Instance.PlayerLevel = m_iLevel;
        SingletonMonoBehaviour<DataMgr>.Instance.Gold -= dResult;
        
        SkillLevelUP();
        SingletonMonoBehaviour<DataMgr>.Instance.SetSkillValue(m_iIndex, m_iLevel, m_dCurrntValue);
        RenewalLabel();
    }

    void RenewalLabel()
    {
        if(m_iIndex == 7)
        {
            m_DicLabel["Name"].text = m_strName;
            m_DicLabel["Option"].text = "환 생";
            m_DicLabel["Cost"].text = "All";
            m_DicLabel["LevelValue"].text = string.Empty;
            m_DicLabel["Level"].text = string.Empty;
            m_DicLabel["Description"].text = "600레벨이 되면 환생이 가능합니다.";
            m_DicLabel["CurrentValue"].text = string.Empty;
            return;
        }

        m_DicLabel["Name"].text = m_strName;
        m_DicLabel["LevelValue"].text = m_iLevel.ToString();

        if (m_iLevel >= m_iMaxLevel)
        {
            m_DicLabel["Cost"].text = "MAX";
            m_DicLabel["LevelUp"].text = "LEVEL";
            m_DicLabel["Option"].text = string.Empty;
            m_DicLabel["Description"].text = m_strSkillDescPrev + SingletonMonoBehaviour<DataMgr>.Instance.ConvertFormatString(m_dCurrntValue) + m_strSkillDescPost;
            m_DicLabel["CurrentValue"].text = string.Empty;
        }
        else
        {
            m_DicLabel["Cost"].text = SingletonMonoBehaviour<DataMgr>.Instance.ConvertFormatString(m_dLevelUPCost);
            // Level 0 means the skill is still locked, so the option field shows a fixed caption
            // instead of the increase.
            if (m_iLevel == 0)
            {
                m_DicLabel["Option"].text = "스킬 개방";
                m_DicLabel["Description"].text = m_strSkillDescPrev + SingletonMonoBehaviour<DataMgr>.Instance.ConvertFormatString(m_dCurrntValue) + m_strSkillDescPost;
            }
            else
            {
                m_DicLabel["Option"].text = "+" + SingletonMonoBehaviour<DataMgr>.Instance.ConvertFormatString(m_dIncreaseOptionValue);
                m_DicLabel["Description"].text = m_strSkillDescPrev + SingletonMonoBehaviour<DataMgr>.Instance.ConvertFormatString(m_dCurrntValue) + m_strSkillDescPost;
            }
            m_DicLabel["CurrentValue"].text = string.Empty;
        }
    }
}
