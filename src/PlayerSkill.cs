/*
 * Drives one skill button through three states: ready, in use, and cooling down. A click marks it
 * in use, starts GameMgr's skill, and applies the InfinitySpade or WorkSong effect. Update then
 * advances one timer shared by both phases: the cover fills over the use time, and afterwards a
 * label counts down to the combined cooldown. At that point ResetCoolTime makes the button ready
 * again. Cooldown and use time come from the index; a cooldown artifact from DataMgr can lengthen
 * the cooldown, and an amplification artifact can boost the effect.
 */
using UnityEngine;

public class PlayerSkill : MonoBehaviour
{
    private UISprite m_CoverObj = null;
    private UILabel m_LabelObj = null;

    private float m_fTime = 0f;
    private int m_iIndex = 0;

    private int m_iSkillLevel = 0;
    private float m_fCoolTime = 0;
    private float m_fCombineCoolTime = 0;

    private bool m_bUseEnable = false;
    private bool m_bEnable = true;

    /// <summary>
    /// -1 marks a value that was never set; the setter ignores negatives, so the value cannot be
    /// set back to -1.
    /// </summary>
    private double m_dSkillValue = -1d;
    private float m_fSkillUseTime = 5f;

    private string m_strCoolTimeArtifact = string.Empty;
    private string m_strAmplificationArtifact = string.Empty;

    /// <summary>
    /// A negative index is ignored, but SetSkillTime still reapplies the timings of the current
    /// index.
    /// </summary>
    public int Index { set { if (value >= 0) m_iIndex = value; SetSkillTime(); } }

    public float Timer
    {
        get
        {
            if (m_fTime == 0f)
                return 0f; return m_fTime;
        }

        set
        {
            if (value < 0f)
                return;

            m_fTime = value;
            // A restored time of at least 0.1 puts the button into cooldown with the cover full.
            // Smaller non-negative values only store the time.
            if (value >= 0.1)
            {
                m_bEnable = false;
                m_bUseEnable = false;
                if (m_CoverObj != null)
                    m_CoverObj.fillAmount = 1f;
            }
        }
    }

    public double SkillValue
    {
        get { if (m_dSkillValue == -1d)  return -1d; return m_dSkillValue; }
        set { if (value >= 0d) m_dSkillValue = value; }
    }

    public int SkillLevel
    {
        get { if(m_iSkillLevel == 0) return 0; return m_iSkillLevel; }
        set { if (value >= 0) m_iSkillLevel = value; }
    }

    public float CoolTime
    {
        // Before SetCombineCoolTime runs, the combined value is 0, so the base cooldown is
        // reported instead.
        get { if (m_fCombineCoolTime == 0f) return m_fCoolTime; return m_fCombineCoolTime; }
    }

    public float UseTime
    {
        get { return m_fSkillUseTime; }
    }

    public bool UseEnable
    {
        get { return m_bUseEnable; }
        set { m_bUseEnable = value; }
    }

    void Start()
    {
        m_LabelObj = transform.FindChild("CoolTime").GetComponent<UILabel>();
        m_CoverObj = transform.FindChild("SkillCover").GetComponent<UISprite>();

        if (m_bEnable)
        {
            m_CoverObj.fillAmount = 0f;
        }
        else
        {
            m_CoverObj.fillAmount = 1f;

        }

        // Deactivating does not end this call; the artifact, timing and elapsed-time steps below
        // still run.
        if (m_iSkillLevel < 1)
            gameObject.SetActive(false);

        SingletonMonoBehaviour<ArtifactMgr>.Instance.GetArtifactKey(m_iIndex, ref m_strCoolTimeArtifact, ref m_strAmplificationArtifact);

        SetSkillTime();
        SetCombineCoolTime();

		float fTime = (float)SingletonMonoBehaviour<FileIOMgr>.Instance.FlowTime;

		// The FlowTime from FileIOMgr is added only when the button was restored mid-cooldown. If
		// that pushes the timer past the combined cooldown, the button is ready at once.
		if(!m_bEnable)
		{
			m_fTime += fTime;
			if(m_fTime > m_fCombineCoolTime)
				ResetCoolTime();
		}
    }

    private void SetSkillTime()
    {
        // An index outside 0 to 5 keeps the current values, which start as a 0 cooldown and a 5 s
        // use time.
        switch (m_iIndex)
        {
            case 0:
                m_fCoolTime = 300f;
                m_fSkillUseTime = 2f;
                break;
            case 1:
                m_fCoolTime = 600f;
                m_fSkillUseTime = 15f;
                break;
            case 2:
                m_fCoolTime = 1200f;
                m_fSkillUseTime = 20f;
                break;
            case 3:
                m_fCoolTime = 1200f;
                m_fSkillUseTime = 15f;
                break;
            case 4:
                m_fCoolTime = 1500f;
                m_fSkillUseTime = 20f;
                break;
            case 5:
                m_fCoolTime = 1800f;
                m_fSkillUseTime = 20f;
                break;
        }
    }

    private void Update()
    {
        if (m_bEnable)
            return;

        // One timer covers the use and the cooldown. For index 0 (cooldown 300, use 2), the cover
        // fills over 2 s, then the label counts from 298 down to 0.
        m_fTime += Time.deltaTime;

        if(m_bUseEnable)
        {
            m_CoverObj.fillAmount = m_fTime / m_fSkillUseTime;
            if(m_fTime >= m_fSkillUseTime)
            {
                SingletonMonoBehaviour<GameMgr>.Instance.SetSkillActive(m_iIndex, false);
                m_bUseEnable = false;
                m_CoverObj.fillAmount = 1f;
                // Only WorkSong needs an explicit switch-off call; the other skills end through
                // SetSkillActive alone.
                if (m_iIndex == (int)GameMgr.SKILL_TYPE.WORK_SONG)
                    SingletonMonoBehaviour<DataMgr>.Instance.WorkSong(false, m_dSkillValue);
            }
        }
        else
            m_LabelObj.text = ((int)(m_fCombineCoolTime - m_fTime)).ToString();
        

        // This is checked in both phases, so a cooldown shorter than the use time cuts the use
        // short.
        if (m_fTime >= m_fCombineCoolTime)
        {
            ResetCoolTime();
        }
    }

    public void ResetCoolTime()
    {
        m_fTime = 0f;
        m_CoverObj.fillAmount = 0f;
        m_LabelObj.text = string.Empty;
        m_bEnable = true;
        m_bUseEnable = false;
    }

    private void SetCombineCoolTime()
    {
        m_fCombineCoolTime = m_fCoolTime;	        

        if (SingletonMonoBehaviour<DataMgr>.Instance.GetUseArtifact(m_strCoolTimeArtifact))
        {
            // The artifact value is a percentage added to the base. A 300 s cooldown with value 20
            // becomes 300 + 300 × 20 × 0.01 = 360 s.
            m_fCombineCoolTime = m_fCoolTime + m_fCoolTime * SingletonMonoBehaviour<DataMgr>.Instance.GetUseArtifactInfo(m_strCoolTimeArtifact).m_iCurrntValue * 0.01f;
        }
    }

    private void OnClick()
    {
        if (!m_bEnable)
            return;

        m_bEnable = false;
        m_bUseEnable = true;
        m_fTime = 0f;
        // The combined cooldown is recomputed on each click, so artifact changes made since the
        // last use take effect.
        SetCombineCoolTime();
        SingletonMonoBehaviour<GameMgr>.Instance.SetSkillActive(m_iIndex, true);

        // The keys are fetched again so the amplification checks below use current artifact keys.
        SingletonMonoBehaviour<ArtifactMgr>.Instance.GetArtifactKey(m_iIndex, ref m_strCoolTimeArtifact, ref m_strAmplificationArtifact);

        if (m_iIndex == (int)GameMgr.SKILL_TYPE.INFINITY_SPADE)
        {
            GameObject SpadeObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("InfinitySpade")) as GameObject;
            // The attack distance is the reciprocal of the skill value; a value of 4 gives 0.25.
            SpadeObj.GetComponent<InfinitySpade>().AttDist = (float)(1d / m_dSkillValue);

            // The amplification value is added in seconds to the spade's own use time. This
            // button's cover still fills over the base use time.
            if (SingletonMonoBehaviour<DataMgr>.Instance.GetUseArtifact(m_strAmplificationArtifact))
                SpadeObj.GetComponent<InfinitySpade>().UseTime = m_fSkillUseTime + SingletonMonoBehaviour<DataMgr>.Instance.GetUseArtifactInfo(m_strAmplificationArtifact).m_iCurrntValue;
            else
                SpadeObj.GetComponent<InfinitySpade>().UseTime = m_fSkillUseTime;


        }
        else if (m_iIndex == (int)GameMgr.SKILL_TYPE.WORK_SONG)
        {
            // With the amplification artifact, WorkSong starts with the skill value plus the
            // artifact value; the stop call in Update passes the plain skill value.
            if (SingletonMonoBehaviour<DataMgr>.Instance.GetUseArtifact(m_strAmplificationArtifact))
                SingletonMonoBehaviour<DataMgr>.Instance.WorkSong(true, m_dSkillValue + SingletonMonoBehaviour<DataMgr>.Instance.GetUseArtifactInfo(m_strAmplificationArtifact).m_iCurrntValue);
            else
                SingletonMonoBehaviour<DataMgr>.Instance.WorkSong(true, m_dSkillValue);
        }
    }
}
