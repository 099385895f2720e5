/*
 * Keeps the player's progress in one singleton and writes each change of gold, diamonds, stage or
 * BP straight to HUD objects found by name; a HUD object that is missing is skipped. The summed
 * option values are a cache. Owning a relic, opening savant skills or equipping shop items sets
 * m_bRenewal, and the next GetOptionValue rebuilds every sum from the owned relics, the opened
 * savant skills, the equipped items and a pet buff that is running at that moment. Savants are
 * created on their first upgrade and kept by index. The six skill buttons are looked up in Init
 * and again on demand.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The player's state: gold, diamonds, relic points, stage, hero level, the BP gauge, the owned
/// relics, the hired savants, the six hero skill buttons, the equipped shop items and the summed
/// options. It keeps the HUD's gold, diamond and stage labels and the BP gauge current.
/// </summary>
public class DataMgr : SingletonMonoBehaviour<DataMgr>
{
    public enum OPTION_TYPE
    {
        TAP_DPS,
        TAP_DAMAGE,
        CARITICAL_PROBABILITY,
        CRITACAL_DAMAGE,
        ALLDAMAGE_INCREASE,
        SAVANT_DPS,
        GOLD_INCREASE,
        CHEST_GOLD,
        SKILL_COOLTIME,
        SKILL_DAMAGE,
        BOSS_TIME,
        SINGLE_OPTION
    }

    private static readonly int     m_iSkillCnt         = 6;
    /// <summary>
    /// Together with m_fBlockBP this gives a maximum BP of 10 × 10 = 100, so the BP_Bar fill is BP
    /// / 100; a BP of 25 fills a quarter.
    /// </summary>
    private static readonly int     m_iBlockCnt         = 10;
    private static readonly float   m_fBlockBP          = 10f;

    // 새 게임 : 1층, 영웅 레벨 1, 탭 데미지 2
    private double  m_dGold         = 0;
    private int     m_iDiamond      = 0;
    private int     m_iArtifact     = 0;
    private int     m_iGrade        = 1;
    private int     m_iPlayerLevel  = 1;
    private double  m_dPlayerAtt    = 2;
    private float   m_fBP           = 0;
    private float   m_fMaxBP        = m_iBlockCnt * m_fBlockBP;

    private bool    m_bRenewal      = true;
    /// <summary>
    /// One slot for each OPTION_TYPE member, indexed by casting the enum value.
    /// </summary>
    private int[]   m_iOptionValue  = new int[Enum.GetValues(typeof(OPTION_TYPE)).Length];

    private PlayerSkill[]                   m_arrPlayerSkill    = new PlayerSkill[m_iSkillCnt];
    /// <summary>
    /// Keyed by the relic's name, so a second relic with the same name replaces the first.
    /// </summary>
    private Dictionary<string, Artifact>    m_DicArtifact       = new Dictionary<string, Artifact>();
    private Dictionary<int, Savant>         m_DicSavant         = new Dictionary<int, Savant>();
    /// <summary>
    /// Category, then slot, then item. Setting a slot that is already filled replaces its item.
    /// </summary>
    private Dictionary<SHOP_ITEM_TYPE, Dictionary<int, ShopItemInfo>> m_DicEquipItem = new Dictionary<SHOP_ITEM_TYPE, Dictionary<int, ShopItemInfo>>();
    /// <summary>
    /// HUD objects cached by name, so objects hidden later can still be reached.
    /// </summary>
    private Dictionary<string, GameObject>  m_DicUIObj          = new Dictionary<string, GameObject>();

    public double Gold
    {
        get { return m_dGold; }
        // Every assignment, including += and -=, rewrites the Gold label.
        set { m_dGold = value; SetUIValue("Gold", m_dGold); }
    }

    public int Diamond
    {
        get { return m_iDiamond; }
        set { m_iDiamond = value; SetUIValue("Diamond", m_iDiamond); }
    }

    // 환생 포인트
    public int Artifact
    {
        get { return m_iArtifact; }
        set { m_iArtifact = value; }
    }

    public int Grade
    {
        get { return m_iGrade; }
        set { m_iGrade = value; SetUIValue("Stage", m_iGrade); }
    }

    public int PlayerLevel
    {
        get { return m_iPlayerLevel; }
        set { m_iPlayerLevel = value; }
    }

    public double PlayerAtt
    {
        get { return m_dPlayerAtt; }
        set { m_dPlayerAtt = value; }
    }

    public float BP
    {
        get { return m_fBP; }
        // The bar shows the fraction of MaxBP.
        set { m_fBP = value; SetUISpriteValue("BP_Bar", m_fBP / m_fMaxBP); }
    }

    public float MaxBP
    {
        get { return m_fMaxBP; }
    }

    // true 로 두면 다음 GetOptionValue 에서 옵션을 다시 합산
    public bool RENEWAL
    {
        get { return m_bRenewal; }
        set { m_bRenewal = value; }
    }

    /// <summary>
    /// The sum of each hired savant's DPS, or 0 with none. The SAVANT_DPS option is not applied
    /// here.
    /// </summary>
    public double SaventDPS
    {
        get
        {
            double dDPS = 0;
            foreach (Savant pSavant in m_DicSavant.Values)
            {
                dDPS += pSavant.DPS;
            }
            return dDPS;
        }
    }

    /// <summary>
    /// The labels and the bar are written from the current fields, so values set before Init still
    /// show.
    /// </summary>
    public override void Init()
    {
        FindPlayerSkill();

        // 씬은 항상 일반 스테이지로 시작
        SetUIActive("BP_Grow", false);
        SetUIValue("Gold", m_dGold);
        SetUIValue("Diamond", m_iDiamond);
        SetUIValue("Stage", m_iGrade);
        SetUISpriteValue("BP_Bar", m_fBP / m_fMaxBP);
    }

    /// <summary>
    /// The bonus is a percentage. For example, 100 gold with GOLD_INCREASE at 25 adds 100 + 25 =
    /// 125. Going through Gold keeps the label current, and reading the option may rebuild the sums
    /// first.
    /// </summary>
    public void AddGold(double _dGold)
    {
        Gold += _dGold + _dGold * GetOptionValue(OPTION_TYPE.GOLD_INCREASE) * 0.01;
    }

    // Options
    public int GetOptionValue(OPTION_TYPE _eType)
    {
        // Rebuilds the sums only when something has set the flag since the last rebuild.
        if (m_bRenewal)
        {
            RenewalOption();
        }
        return m_iOptionValue[(int)_eType];
    }

    /// <summary>
    /// A relic's value reaches the sum through the owned relics, so setting it only asks for the
    /// sum again.
    /// </summary>
    public void SetOptionValue(OPTION_TYPE _eType, int _iValue)
    {
        m_bRenewal = true;
    }

    private void RenewalOption()
    {
        // The flag is cleared and every slot zeroed before summing, so each rebuild starts from
        // nothing.
        m_bRenewal = false;
        Array.Clear(m_iOptionValue, 0, m_iOptionValue.Length);

        // 아티팩트 : 옵션 + 탭 데미지 %
        foreach (Artifact tArtifact in m_DicArtifact.Values)
        {
            // A relic whose option type is TAP_DAMAGE adds both of its values to that same slot.
            m_iOptionValue[(int)tArtifact.m_tInfo.m_eOptionType] += tArtifact.m_iCurrntValue;
            m_iOptionValue[(int)OPTION_TYPE.TAP_DAMAGE] += tArtifact.m_iCurrentTapDamage;
        }

        // 서번트 스킬 : 열린 스킬만
        foreach (KeyValuePair<int, Savant> pair in m_DicSavant)
        {
            // A savant with SkillCnt n contributes the first n skills of its table entry, capped
            // at the table's length.
            SavantSkillInfo[] arSkill = SingletonMonoBehaviour<SavantInfoTable>.Instance.GetSavantSkillInfo(pair.Key);
            for (int i = 0; i < pair.Value.SkillCnt && i < arSkill.Length; i++)
            {
                AddSavantSkillOption(arSkill[i]);
            }
        }

        // 장착 아이템
        foreach (Dictionary<int, ShopItemInfo> dicSlot in m_DicEquipItem.Values)
        {
            foreach (ShopItemInfo tInfo in dicSlot.Values)
            {
                m_iOptionValue[(int)tInfo.m_eOptionType] += tInfo.m_iOptionValue;
                m_iOptionValue[(int)OPTION_TYPE.TAP_DAMAGE] += tInfo.m_iTapDamageValue;
            }
        }

        // 펫 버프 : 발동 중일 때만
        TitanBase pTitan = FindTitan();
        // The pet buff is read only during a rebuild and only while SKILL_ACTIVE is true. Any
        // other skill type adds nothing.
        if (pTitan != null && pTitan.SKILL_ACTIVE)
        {
            switch (pTitan.SKILL_TYPE)
            {
                case TITAN_SKILL_TYPE.SKILL_BUFF_TAP_DPS:
                    m_iOptionValue[(int)OPTION_TYPE.TAP_DPS] += pTitan.SKILL_VALUE;
                    break;
                case TITAN_SKILL_TYPE.SKILL_BUFF_SAVANT_DPS_INCREASE:
                    m_iOptionValue[(int)OPTION_TYPE.SAVANT_DPS] += pTitan.SKILL_VALUE;
                    break;
                case TITAN_SKILL_TYPE.SKILL_BUFF_CRITICAL_DAMAGE:
                    m_iOptionValue[(int)OPTION_TYPE.CRITACAL_DAMAGE] += pTitan.SKILL_VALUE;
                    break;
                case TITAN_SKILL_TYPE.SKILL_BUFF_CRITICAL_PROBABILITY:
                    m_iOptionValue[(int)OPTION_TYPE.CARITICAL_PROBABILITY] += pTitan.SKILL_VALUE;
                    break;
            }
        }
    }

    /// <summary>
    /// BOSS_DPS has no option of its meaning, so it adds nothing.
    /// </summary>
    private void AddSavantSkillOption(SavantSkillInfo _tSkill)
    {
        // CHEST_GOLD and CHEST_INCREASE both raise the CHEST_GOLD option.
        switch (_tSkill.m_eType)
        {
            case SAVANT_SKILLTYPE.TAP_DPS:
                m_iOptionValue[(int)OPTION_TYPE.TAP_DPS] += _tSkill.m_iOptionValue;
                break;
            case SAVANT_SKILLTYPE.SAVANT_DPS:
                m_iOptionValue[(int)OPTION_TYPE.SAVANT_DPS] += _tSkill.m_iOptionValue;
                break;
            case SAVANT_SKILLTYPE.TAP_DAMAGE:
                m_iOptionValue[(int)OPTION_TYPE.TAP_DAMAGE] += _tSkill.m_iOptionValue;
                break;
            case SAVANT_SKILLTYPE.TOTAL_DPS:
                m_iOptionValue[(int)OPTION_TYPE.ALLDAMAGE_INCREASE] += _tSkill.m_iOptionValue;
                break;
            case SAVANT_SKILLTYPE.CRITICAL_DAMAGE:
                m_iOptionValue[(int)OPTION_TYPE.CRITACAL_DAMAGE] += _tSkill.m_iOptionValue;
                break;
            case SAVANT_SKILLTYPE.CARITICAL_PROBABILITY:
                m_iOptionValue[(int)OPTION_TYPE.CARITICAL_PROBABILITY] += _tSkill.m_iOptionValue;
                break;
            case SAVANT_SKILLTYPE.GOLD_INCREASE:
                m_iOptionValue[(int)OPTION_TYPE.GOLD_INCREASE] += _tSkill.m_iOptionValue;
                break;
            case SAVANT_SKILLTYPE.CHEST_GOLD:
            case SAVANT_SKILLTYPE.CHEST_INCREASE:
                m_iOptionValue[(int)OPTION_TYPE.CHEST_GOLD] += _tSkill.m_iOptionValue;
                break;
        }
    }

    private TitanBase FindTitan()
    {
        // Returns null when either Titan or its TitanObj child is absent, so no pet means no buff.
        GameObject pTitanObj = GameObject.Find("Titan");
        if (pTitanObj == null)
        {
            return null;
        }
        Transform pPet = pTitanObj.transform.FindChild("TitanObj");
        if (pPet == null)
        {
            return null;
        }
        return pPet.GetComponent<TitanBase>();
    }

    // Artifact
    public void AddAtifact(Artifact _tArtifact)
    {
        // Stores the relic under its name and asks for a rebuild, the same way RenewlArtifact
        // does.
        m_DicArtifact[_tArtifact.m_tInfo.m_strName] = _tArtifact;
        m_bRenewal = true;
    }

    public void RenewlArtifact(Artifact _tArtifact)
    {
        m_DicArtifact[_tArtifact.m_tInfo.m_strName] = _tArtifact;
        m_bRenewal = true;
    }

    /// <summary>
    /// The live dictionary: changes made through it do not set the rebuild flag.
    /// </summary>
    public Dictionary<string, Artifact> GetArtifactContainer()
    {
        return m_DicArtifact;
    }

    public int GetArtifactCount()
    {
        return m_DicArtifact.Count;
    }

    public bool GetUseArtifact(string _strName)
    {
        return m_DicArtifact.ContainsKey(_strName);
    }

    public Artifact GetUseArtifactInfo(string _strName)
    {
        // Throws KeyNotFoundException for a relic not owned; GetUseArtifact checks ownership
        // first.
        return m_DicArtifact[_strName];
    }

    // Player skill
    /// <summary>
    /// The six skill buttons are PlayerSkill_0 to PlayerSkill_5 under PlayerSkills. FindChild
    /// also reaches a button that its own Start has hidden.
    /// </summary>
    private void FindPlayerSkill()
    {
        GameObject pParent = GameObject.Find("PlayerSkills");
        if (pParent == null)
        {
            // Without PlayerSkills the array stays empty, and GetPlayerSkill tries again on each
            // call.
            return;
        }
        for (int i = 0; i < m_iSkillCnt; i++)
        {
            // Each of the six children must exist and hold a PlayerSkill, or this line throws and
            // later slots stay unset.
            m_arrPlayerSkill[i] = pParent.transform.FindChild("PlayerSkill_" + i).GetComponent<PlayerSkill>();
            m_arrPlayerSkill[i].Index = i;
        }
    }

    public PlayerSkill GetPlayerSkill(int _iIndex)
    {
        // An index outside 0 to 5 gives null.
        if (_iIndex < 0 || _iIndex >= m_iSkillCnt)
        {
            return null;
        }
        // Fills the array lazily when Init ran before the buttons existed.
        if (m_arrPlayerSkill[_iIndex] == null)
        {
            FindPlayerSkill();
        }
        return m_arrPlayerSkill[_iIndex];
    }

    /// <summary>
    /// Index 0 is the hero (level and tap damage); 1 to 6 are skills 0 to 5, whose button shows
    /// once the skill is opened.
    /// </summary>
    public void SetSkillValue(int _iIndex, int _iLevel, double _dValue)
    {
        // For example, SetSkillValue(3, 2, 40) gives skill 2 level 2 and value 40, and shows its
        // button.
        if (_iIndex == 0)
        {
            PlayerLevel = _iLevel;
            PlayerAtt = _dValue;
            return;
        }

        PlayerSkill pSkill = GetPlayerSkill(_iIndex - 1);
        pSkill.SkillLevel = _iLevel;
        pSkill.SkillValue = _dValue;
        // Level 0 leaves the button's visibility as it was.
        if (_iLevel > 0)
        {
            pSkill.gameObject.SetActive(true);
        }
    }

    public double GetSkillValue(int _iIndex)
    {
        return GetPlayerSkill(_iIndex).SkillValue;
    }

    public int GetSkillLevel(int _iIndex)
    {
        return GetPlayerSkill(_iIndex).SkillLevel;
    }

    /// <summary>
    /// Every opened skill is ready again; one still in use keeps running.
    /// </summary>
    public void ResetSkillCoolTime()
    {
        for (int i = 0; i < m_iSkillCnt; i++)
        {
            PlayerSkill pSkill = GetPlayerSkill(i);
            // Skills that are not opened, and those whose UseEnable is already true, are left
            // alone.
            if (pSkill.SkillLevel > 0 && !pSkill.UseEnable)
            {
                pSkill.ResetCoolTime();
            }
        }
    }

    /// <summary>
    /// While on, the savants attack _dValue % faster: 100 halves their attack delay.
    /// </summary>
    public void WorkSong(bool _bOn, double _dValue)
    {
        foreach (Savant pSavant in m_DicSavant.Values)
        {
            // Always starts from the prototype's delay, so repeated calls do not compound. For
            // example, a 2 s delay with value 100 gives 2 / 2 = 1 s, and turning the song off
            // restores 2 s.
            float fDelay = pSavant.Info.m_fAttDelay;
            if (_bOn)
            {
                fDelay = (float)(fDelay / (1.0 + _dValue * 0.01));
            }
            pSavant.AttackDelay = fDelay;
            // Savant 는 시작할 때만 주기를 읽으므로 다시 건다
            pSavant.CancelInvoke("SavantAttack");
            // The first attack of the new rhythm comes one full delay later.
            pSavant.InvokeRepeating("SavantAttack", fDelay, fDelay);
        }
    }

    // Savant
    /// <summary>
    /// The first call for an index puts the savant (prefab "Savant") on the field under
    /// SavantBridge; every call sets its level and DPS.
    /// </summary>
    public void SavantUpGrade(int _iIndex, int _iLevel, double _dDPS, int _iIncreaseDPS)
    {
        if (!m_DicSavant.ContainsKey(_iIndex))
        {
            // The Savant prefab must carry a Savant component, and SavantBridge must exist when a
            // savant is first hired.
            GameObject pSavantObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("Savant")) as GameObject;
            pSavantObj.transform.parent = GameObject.Find("SavantBridge").transform;

            Savant pSavant = pSavantObj.GetComponent<Savant>();
            pSavant.Index = _iIndex;
            pSavant.Info = SingletonMonoBehaviour<SavantInfoTable>.Instance.GetSavantProtoInfo(_iIndex);
            m_DicSavant.Add(_iIndex, pSavant);
        }

        // This runs on every call, the first one included.
        m_DicSavant[_iIndex].SetLevelUp(_iLevel, _dDPS, _iIncreaseDPS);
    }

    public void SavantSkillActive(int _iIndex, int _iSkillCnt)
    {
        if (!m_DicSavant.ContainsKey(_iIndex))
        {
            return;
        }
        m_DicSavant[_iIndex].SetSkillActive(_iSkillCnt);
        // Unknown indices are ignored above, so no rebuild is asked for a savant that was never
        // hired.
        m_bRenewal = true;
    }

    public Dictionary<int, Savant> GetSavantContainer()
    {
        return m_DicSavant;
    }

    public int TotalSavantLevel()
    {
        int iLevel = 0;
        foreach (Savant pSavant in m_DicSavant.Values)
        {
            iLevel += pSavant.Level;
        }
        return iLevel;
    }

    // Shop
    public void SetItem(SHOP_ITEM_TYPE _eType, ShopItemInfo _tInfo, int _iSlot)
    {
        if (!m_DicEquipItem.ContainsKey(_eType))
        {
            m_DicEquipItem.Add(_eType, new Dictionary<int, ShopItemInfo>());
        }
        // The category's slot map is created on first use, and the item then replaces whatever the
        // slot held.
        m_DicEquipItem[_eType][_iSlot] = _tInfo;
        m_bRenewal = true;
    }

    private ShopItemInfo GetEquipItem(SHOP_ITEM_TYPE _eType, int _iSlot)
    {
        Dictionary<int, ShopItemInfo> dicSlot;
        ShopItemInfo tInfo;
        if (m_DicEquipItem.TryGetValue(_eType, out dicSlot) && dicSlot.TryGetValue(_iSlot, out tInfo))
        {
            return tInfo;
        }
        return null;
    }

    // 장착한 적이 없으면 기본 아이템 0
    public int GetEquipItemIndex(SHOP_ITEM_TYPE _eType, int _iSlot)
    {
        ShopItemInfo tInfo = GetEquipItem(_eType, _iSlot);
        // 0 also covers a category or slot that was never set.
        return tInfo == null ? 0 : tInfo.m_iIndex;
    }

    /// <summary>
    /// The ref value is left untouched when nothing is equipped, so the caller's default survives.
    /// </summary>
    public void GetEquipItemInfo(ref ShopItemInfo _tInfo, SHOP_ITEM_TYPE _eType, int _iSlot)
    {
        ShopItemInfo tInfo = GetEquipItem(_eType, _iSlot);
        if (tInfo != null)
        {
            _tInfo = tInfo;
        }
    }

    // UI
    /// <summary>
    /// A HUD object is kept once found, so one that is hidden later can be shown again.
    /// </summary>
    private GameObject FindUIObj(string _strName)
    {
        GameObject pObj;
        // Searches again when nothing is cached or the cached object compares equal to null; only
        // successful finds are cached.
        if (!m_DicUIObj.TryGetValue(_strName, out pObj) || pObj == null)
        {
            pObj = GameObject.Find(_strName);
            if (pObj != null)
            {
                m_DicUIObj[_strName] = pObj;
            }
        }
        return pObj;
    }

    public void SetUIValue(string _strName, double _dValue)
    {
        GameObject pObj = FindUIObj(_strName);
        // A name with no object or no label is skipped silently, and so are the sprite and colour
        // setters below.
        if (pObj == null || pObj.GetComponent<UILabel>() == null)
        {
            return;
        }
        pObj.GetComponent<UILabel>().text = ConvertFormatString(_dValue);
    }

    public void SetUISpriteValue(string _strName, float _fValue)
    {
        GameObject pObj = FindUIObj(_strName);
        if (pObj == null || pObj.GetComponent<UISprite>() == null)
        {
            return;
        }
        pObj.GetComponent<UISprite>().fillAmount = _fValue;
    }

    public void SetUIColor(string _strName, Color _Color)
    {
        GameObject pObj = FindUIObj(_strName);
        if (pObj == null || pObj.GetComponent<UISprite>() == null)
        {
            return;
        }
        pObj.GetComponent<UISprite>().color = _Color;
    }

    public void SetUIActive(string _strName, bool _bActive)
    {
        GameObject pObj = FindUIObj(_strName);
        if (pObj == null)
        {
            return;
        }
        pObj.SetActive(_bActive);
    }

    /// <summary>
    /// Below 1000 the whole number; above, two decimals (cut, not rounded) and a unit for each
    /// power of 1000: K, M, B, T, then aa, ab, ac ... (1e60 is "1.00ap").
    /// </summary>
    public string ConvertFormatString(double _dValue)
    {
        // For example, 999.9 shows as "999".
        if (_dValue < 1000.0)
        {
            return Math.Floor(_dValue).ToString();
        }

        // 작은 오차로 단위가 한 칸 밀리지 않게 여유를 둔다
        int iUnit = (int)Math.Floor(Math.Log10(_dValue) / 3.0 + 1e-9);
        // This scales the value into the range 1 to 1000; 1234567 becomes 1.234567.
        _dValue /= Math.Pow(10.0, 3 * iUnit);

        string strUnit;
        if (iUnit <= 4)
        {
            // Units 1 to 4 map to K, M, B and T.
            strUnit = "KMBT"[iUnit - 1].ToString();
        }
        else
        {
            // Unit 5 is "aa", 6 is "ab" and 31 is "ba"; the first letter moves on every 26 units.
            strUnit = ((char)('a' + (iUnit - 5) / 26)).ToString() + (char)('a' + (iUnit - 5) % 26);
        }
        // For example, 1.234567 × 100 floors to 123, which shows as "1.23M" for unit 2. The small
        // epsilon keeps a product lying a hair below a whole hundredth from being cut one lower.
        return (Math.Floor(_dValue * 100.0 + 1e-6) / 100.0).ToString("0.00") + strUnit;
    }
}
