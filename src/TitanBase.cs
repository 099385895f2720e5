/*
 * Base for titans with a timed skill. Each Update calls SetSkill, which schedules one cycle when
 * no cycle is pending: a random cooldown, then SkillEnable, then SkillDisable after the active
 * time. Subclasses set the skill type, value and active time in Start. Their SkillDisable clears
 * SKILL_ENABLE, which lets the next Update schedule the following cycle. CreateObj and CreateTimer
 * spawn the label and timer prefabs they use.
 */
using UnityEngine;

public abstract class TitanBase : MonoBehaviour 
{
    private TITAN_SKILL_TYPE m_eSkillType;

    private int m_iTapDamageValue;
    private int m_iSkillValue;


    private float m_fSkillCollTime;
    private float m_fSkillActiveTime;

    private bool m_bSkillEnable;
    private bool m_bSkillActive;

    public bool SKILL_ACTIVE { get { return m_bSkillActive; } set { m_bSkillActive = value; } }
    public int SKILL_VALUE { get { return m_iSkillValue; } set { m_iSkillValue = value; } }
    public float SKILL_COOLTIME { get { return m_fSkillCollTime; } set { m_fSkillCollTime = value; } }
    public float SKILL_ACTIVETIME { get { return m_fSkillActiveTime; } set { m_fSkillActiveTime = value; } }
    public bool SKILL_ENABLE { get { return m_bSkillEnable; } set { m_bSkillEnable = value; } }
    public TITAN_SKILL_TYPE SKILL_TYPE { get { return m_eSkillType; } set { m_eSkillType = value; } }


    protected virtual void Update()
    {
        SetSkill();
    }

    protected void SetSkill()
    {
        // SKILL_ENABLE works as a cycle-pending flag. Setting it here stops repeat scheduling
        // until SkillDisable clears it.
        if (!m_bSkillEnable)
        {
            m_bSkillEnable = true;

            // The integer overload excludes the upper bound, so the cooldown is a whole number of
            // seconds from 120 to 179.
            m_fSkillCollTime = Random.Range(120, 180);

            Invoke("SkillEnable", m_fSkillCollTime);
            // The disable time is read when scheduling, so the active time must already be set;
            // subclass Start runs before the first Update.
            Invoke("SkillDisable", m_fSkillCollTime + m_fSkillActiveTime);
        }
    }

    protected abstract void SkillEnable();
    protected abstract void SkillDisable();

    protected void CreateObj(string _strName, Vector3 _vPos, Vector3 _Scale)
    {
        GameObject pOtherObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab(_strName)) as GameObject;
        // The prefab must carry InitPosition, which receives the position.
        pOtherObj.GetComponent<InitPosition>().POSITION = _vPos;
        pOtherObj.transform.localScale = _Scale;

    }

    protected void CreateTimer(string _strName, Vector3 _vPos, int _iIndex, float _fTime)
    {
        GameObject pOtherObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab(_strName)) as GameObject;
        // The prefab must carry a SkillTimer, which is given its position, display index and
        // duration.
        pOtherObj.GetComponent<SkillTimer>().Pos = _vPos;
        pOtherObj.GetComponent<SkillTimer>().Index = _iIndex;
        pOtherObj.GetComponent<SkillTimer>().UseTime = _fTime;      
    }
}
