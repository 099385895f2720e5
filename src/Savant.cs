/*
 * Runs one helper unit that attacks the block on a fixed repeat. Start sets the sprite, scale and
 * base position from Info, which must be assigned first. It also shows bridge pieces for higher
 * indices and schedules SavantAttack. Each attack replays a small bob tween, scales DPS by the
 * attack delay and DataMgr percentage options, and sends the damage to GameMgr. It then spawns
 * smoke and crash particles. SetLevelUp replaces the level and DPS up to a cap of 2000.
 */
using UnityEngine;

public class Savant : MonoBehaviour
{
    private TweenPosition m_TweenPos = null;
    private SavantInfo m_tInfo = null;
    
    private int m_iIndex = 0;
    private int m_iLevel = 0;
    private int m_iSkillActiveCnt = 0;
        
    private int m_iMaxLevel = 2000;
    private float m_fAttTime = 0f;
    private float m_fCurDelayTime = 0f;


    private double m_dDps = 1;

    public SavantInfo Info { get { return m_tInfo; } set { m_tInfo = value; } }
    public int Index { set { m_iIndex = value; } }
    public double DPS { get { return m_dDps; } }
    public int SkillCnt { get { return m_iSkillActiveCnt; } }
    public int Level { get { return m_iLevel; } }
    public float AttackDelay { get { return m_fCurDelayTime; } set { m_fCurDelayTime = value; } }


    void Start()
    {
        GetComponent<UISprite>().spriteName = "Savant_" + m_iIndex.ToString();
        GetComponent<UISprite>().MakePixelPerfect();
        transform.localScale = new Vector3(0.7f, 0.7f, 1f);
        transform.localPosition = m_tInfo.m_vBasePos;
        m_TweenPos = GetComponent<TweenPosition>();
        m_TweenPos.to = m_tInfo.m_vBasePos;
        // The tween runs from 5 units below the base position back up to it, so each attack is a
        // short hop.
        m_TweenPos.from = new Vector3(m_tInfo.m_vBasePos.x, m_tInfo.m_vBasePos.y - 5f, m_tInfo.m_vBasePos.z);

        m_fCurDelayTime = m_tInfo.m_fAttDelay;
        
        try
        {
            // Indices 16 to 21 show the first bridge and 22 or higher show the second. A missing
            // bridge object is only logged.
            if (m_iIndex >= 16 && m_iIndex <= 21)
            {
                GameObject.Find("SavantBridge").transform.FindChild("BridgeOne").gameObject.SetActive(true);
            }
            if (m_iIndex >= 22)
            {
                GameObject.Find("SavantBridge").transform.FindChild("BridgeTwo").gameObject.SetActive(true);
            }
        }
        catch
        {
            Debug.Log("Do Not Find Object");
        }

        // The repeat rate is fixed at this call, so later writes to AttackDelay do not change how
        // often attacks fire.
        InvokeRepeating("SavantAttack", 0.5f, m_fCurDelayTime);
    }


    private void SavantAttack()
    {
        m_TweenPos.enabled = true;
        m_TweenPos.ResetToBeginning();

        // Damage per hit is DPS times the delay, then raised by the two percentage options. For
        // example, DPS 100 and delay 2 give 200; all-damage 10 gives 220; savant DPS 50 gives 330.
        double dAtt = m_dDps * m_tInfo.m_fAttDelay;
        dAtt += dAtt * SingletonMonoBehaviour<DataMgr>.Instance.GetOptionValue(DataMgr.OPTION_TYPE.ALLDAMAGE_INCREASE) * 0.01;

        double dSavantDps = SingletonMonoBehaviour<DataMgr>.Instance.GetOptionValue(DataMgr.OPTION_TYPE.SAVANT_DPS);
        // -1 from GetOptionValue means the savant DPS option is absent, so no bonus is applied.
        if (dSavantDps != -1d)
        {
            dAtt += dAtt * dSavantDps * 0.01;
        }

        SingletonMonoBehaviour<GameMgr>.Instance.AttBlock(dAtt);
        SingletonMonoBehaviour<ObjMgr>.Instance.CreateEffect("AttSmoke", new Vector3(m_tInfo.m_vBasePos.x, m_tInfo.m_vBasePos.y - 20f, 0f));

        for (int i = 0; i < 5; ++i)
        {
            GameObject pObj = SingletonMonoBehaviour<ObjMgr>.Instance.GetCrashParticleObj();
            pObj.GetComponent<CrashPaticle>().Type = CrashPaticle.ParticleType.TYPE_Soft;
            pObj.GetComponent<CrashPaticle>().Position = new Vector3(m_tInfo.m_vBasePos.x, 45f, 0f);
        }
    }

    public void SetLevelUp(int _iLevel, double _dDps, int _iIncreaseDps)
    {
        // Levels above the cap are ignored entirely: no effect, and no level or DPS change.
        if (_iLevel > m_iMaxLevel)
            return;

        SingletonMonoBehaviour<ObjMgr>.Instance.CreateEffect("UpGradeEffect", new Vector3(m_tInfo.m_vBasePos.x, m_tInfo.m_vBasePos.y + 10f, 0f));

        m_iLevel = _iLevel;
        m_dDps = _dDps;
    }

    public void SetSkillActive(int _iSkillCnt)
    {
        m_iSkillActiveCnt = _iSkillCnt;
    }
}
