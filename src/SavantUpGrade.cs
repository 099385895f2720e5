/*
 * Runs one savant's level-up button in an upgrade list. Start restores the level and skill count
 * from DataMgr's savant container, fills in the portrait and labels, and works out the first cost.
 * Update picks the button sprite from affordability and level, and drives the base class's scale
 * animation and fast-upgrade bridge. A click or FastUpGrade pays gold, and LevelUp then recomputes
 * the cost and DPS, hands them to DataMgr.SavantUpGrade, opens the next savant's bar on the first
 * hire, unlocks skills at their level thresholds and refreshes the labels. The index must be set
 * before Start, because the cost, name and portrait all read it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Savant hire and level-up button. Index is the savant's key in SavantInfoTable. The first hire
/// puts the savant on the field (DataMgr.SavantUpGrade) and opens the next savant's bar.
/// </summary>
public class SavantUpGrade : UpGradeButton 
{
    /// <summary>
    /// Set only when a sibling ButtonBridge exists; holding and fast upgrading depend on it.
    /// </summary>
    private GameObject m_FastButtonBridge     = null;
    /// <summary>
    /// Set from outside and shown each time a skill unlocks.
    /// </summary>
    private GameObject m_SkillActiveObj       = null;
    private UISprite   m_ButtonSprite         = null;

    /// <summary>
    /// The number of opened skills, from 0 to 7; it also indexes the next threshold in
    /// m_arSkillLevel.
    /// </summary>
    private int         m_iSkillCnt             = 0;

    /// <summary>
    /// The per-level cost ratio. With a base of 100, level 10 costs ceil(100 × 1.062^10 ≈ 182.49) =
    /// 183.
    /// </summary>
    private static readonly double m_dUpGradeRatio    = 1.062;

    // The seven skills in SavantInfoTable unlock one each at these levels.
    private static readonly int[] m_arSkillLevel = new int[] { 10, 25, 50, 100, 200, 400, 800 };


    public double BASE_COST
    {
        get
        {
            // Read from the prototype on every access.
            return SingletonMonoBehaviour<SavantInfoTable>.Instance.GetSavantProtoInfo(m_iIndex).m_dBaseCost;
        }
    }

    public void SetSkillActiveObj(GameObject _Obj)
    {
        m_SkillActiveObj = _Obj;
    }

	// Use this for initialization
	void Start ()
    {
        // SavantButtonCreater's UpGradeBar has no fast-upgrade bridge.
        Transform bridgeTr = transform.parent.FindChild("ButtonBridge");
        if (bridgeTr != null)
        {
            m_FastButtonBridge = bridgeTr.gameObject;
            m_FastButtonBridge.GetComponent<FastUpGradeBridge>().SetSpriteType(FastUpGradeBridge.BRIDGE_TYPE.SAVANT_BRIDGE);
        }

        m_ButtonSprite = gameObject.GetComponent<UISprite>();
        m_ButtonSprite.spriteName = "Button_4";

        transform.parent.FindChild("Portrait").GetComponent<CallSavantInfo>().Index = m_iIndex;
        transform.parent.FindChild("Portrait").GetComponent<UISprite>().spriteName = "Savant_Potrati_" + m_iIndex;

        FindLabel();

        m_strName = SingletonMonoBehaviour<SavantInfoTable>.Instance.GetSavantProtoInfo(m_iIndex).m_strName;

        Dictionary<int, Savant> savantContainer = SingletonMonoBehaviour<DataMgr>.Instance.GetSavantContainer();
        // On a restart the saved skill count is restored too, so SkillActive will not unlock the
        // opened skills again.
        if (savantContainer.ContainsKey(m_iIndex))
        {
            m_iLevel = savantContainer[m_iIndex].Level;
            m_iSkillCnt = savantContainer[m_iIndex].SkillCnt;
        }

        // The unlock notice starts hidden.
        if (m_SkillActiveObj != null)
        {
            m_SkillActiveObj.SetActive(false);
        }

        // 재시작 : 고용된 서번트는 다음 서번트 바를 연다.
        if (m_iLevel > 0)
        {
            AddNextButton();
        }

        // Computes the cost and DPS for the restored level before the labels use them.
        SkillLevelUP();
        RenewalLabel();
	}

	// Update is called once per frame
	void Update () 
    {
        // Checks run in order: unaffordable first, whatever the level, then not hired, then at max
        // level, then the normal sprite.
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

        SetScailAnimation();

        if (m_FastButtonBridge != null)
        {
            SetFastUpGrade(m_FastButtonBridge);
        }
	}

    void OnPress(bool _bDown)
    {
        // A press is tracked only when a bridge exists and levels are still left.
        if (m_FastButtonBridge != null && m_iLevel < m_iMaxLevel)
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

        // The click that ends a long hold opens the fast upgrade instead of levelling up.
        if (UpdateFastUpGrade() == false)
        {
            return;
        }

        // Spends nothing when gold is short or the savant is already at its maximum level.
        if (m_dLevelUPCost > SingletonMonoBehaviour<DataMgr>.Instance.Gold || m_iLevel >= m_iMaxLevel)
        {
            return;
        }

        SingletonMonoBehaviour<DataMgr>.Instance.Gold -= m_dLevelUPCost;

        LevelUp(1);
    }

    public void FastUpGrade(int _iValue)
    {
        double dGold = SingletonMonoBehaviour<DataMgr>.Instance.Gold;

        // For example, at level 95 with a maximum of 100, a request for 10 shrinks to 5.
        if (m_iLevel + _iValue > m_iMaxLevel)
        {
            _iValue = m_iMaxLevel - m_iLevel;
        }

        // Adds up the same per-level cost as FastUpGradeButton, as far as the gold covers.
        double dResult = 0;
        int iCount = 0;
        for (; iCount < _iValue; ++iCount)
        {
            // For example, with a base of 100 at level 0 and 250 gold, the costs are 100, then
            // ceil(106.2) = 107, then ceil(112.78) = 113. The third would reach 320 > 250, so two
            // levels cost 207.
            double dPrice = System.Math.Ceiling(BASE_COST * System.Math.Pow(m_dUpGradeRatio, m_iLevel + iCount));
            if (dResult + dPrice > dGold)
            {
                break;
            }
            dResult += dPrice;
        }

        // No level was affordable, or none was left, so nothing is spent.
        if (iCount <= 0)
        {
            return;
        }

        SingletonMonoBehaviour<DataMgr>.Instance.Gold -= dResult;

        LevelUp(iCount);
    }

    void LevelUp(int _iCount)
    {
        int iPrevLevel = m_iLevel;
        // The previous DPS is kept so the increase passed to DataMgr is new minus old, truncated
        // to int.
        double dPrevValue = m_dCurrntValue;

        m_iLevel += _iCount;

        // The cost and DPS are recomputed for the new level before DataMgr receives them.
        SkillLevelUP();
        SingletonMonoBehaviour<DataMgr>.Instance.SavantUpGrade(m_iIndex, m_iLevel, m_dCurrntValue, (int)(m_dCurrntValue - dPrevValue));

        // 첫 고용 : 다음 서번트 바 추가
        if (iPrevLevel == 0)
        {
            AddNextButton();
        }

        SkillActive();
        RenewalLabel();
    }

    void AddNextButton()
    {
        // Only UpGradeCreater's list opens bars one by one; SavantButtonCreater's holds them all.
        UpGradeCreater creater = transform.parent.parent.GetComponent<UpGradeCreater>();

        // Does nothing when the parent list is not an UpGradeCreater or this is the last savant in
        // the table.
        if (creater == null || m_iIndex + 1 >= SingletonMonoBehaviour<SavantInfoTable>.Instance.TotalSavantProtoCnt())
        {
            return;
        }

        creater.AddButton(m_iIndex + 1);
    }

    void SkillActive()
    {
        bool bUnlock = false;

        // One level-up can open several skills. Going from level 20 to 60 passes 25 and 50, taking
        // the count from 1 to 3, with one SavantSkillActive call per step.
        for (; m_iSkillCnt < m_arSkillLevel.Length && m_iLevel >= m_arSkillLevel[m_iSkillCnt]; )
        {
            ++m_iSkillCnt;
            SingletonMonoBehaviour<DataMgr>.Instance.SavantSkillActive(m_iIndex, m_iSkillCnt);
            bUnlock = true;
        }

        if (bUnlock && m_SkillActiveObj != null)
        {
            // Shown again from the start on every unlock.
            m_SkillActiveObj.SetActive(false);
            m_SkillActiveObj.SetActive(true);
        }
    }

    void SkillLevelUP()
    {
        // Level L costs base × 1.062^L, rounded up.
        m_dLevelUPCost = System.Math.Ceiling(BASE_COST * System.Math.Pow(m_dUpGradeRatio, m_iLevel));
        // Level 0 gives DPS 0. With a base of 100, level 1 gives ceil(10.53) = 11 and level 2
        // gives ceil(22.18) = 23, so the next-level gain at level 1 is 12.
        m_dCurrntValue = GetDps(m_iLevel);
        m_dIncreaseOptionValue = GetDps(m_iLevel + 1) - m_dCurrntValue;
    }

    double GetDps(int _iLevel)
    {
        // Grows as the hero's tap damage does (PlayerUpGrade), scaled by a tenth of the base cost.
        return System.Math.Ceiling(BASE_COST * 0.1 * _iLevel * System.Math.Pow(1.053, _iLevel));
    }

    void RenewalLabel()
    {
        m_DicLabel["Name"].text = m_strName;
        m_DicLabel["LevelValue"].text = m_iLevel.ToString();
        // CurrentValue is always left blank.
        m_DicLabel["CurrentValue"].text = string.Empty;

        // At max level the label shows MAX and the current DPS instead of a cost.
        if (m_iLevel >= m_iMaxLevel)
        {
            m_DicLabel["Cost"].text = "MAX";
            m_DicLabel["LevelUp"].text = "LEVEL";
            m_DicLabel["Option"].text = string.Empty;
            m_DicLabel["Description"].text = "초당 데미지 " + SingletonMonoBehaviour<DataMgr>.Instance.ConvertFormatString(m_dCurrntValue);
        }
        else
        {
            m_DicLabel["Cost"].text = SingletonMonoBehaviour<DataMgr>.Instance.ConvertFormatString(m_dLevelUPCost);
            // Before hiring, the gain equals the level-1 DPS because level 0 has none, so the
            // description shows what hiring brings.
            if (m_iLevel == 0)
            {
                m_DicLabel["Option"].text = "고용";
                m_DicLabel["Description"].text = "초당 데미지 " + SingletonMonoBehaviour<DataMgr>.Instance.ConvertFormatString(m_dIncreaseOptionValue);
            }
            else
            {
                m_DicLabel["Option"].text = "+" + SingletonMonoBehaviour<DataMgr>.Instance.ConvertFormatString(m_dIncreaseOptionValue);
                m_DicLabel["Description"].text = "초당 데미지 " + SingletonMonoBehaviour<DataMgr>.Instance.ConvertFormatString(m_dCurrntValue);
            }
        }
    }
}
