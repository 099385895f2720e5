/*
 * Keeps a skill flagged as active in GameMgr for a limited time: Start turns the flag for m_eType
 * on, and once m_fEndTime seconds have passed Update turns it off and destroys the object.
 */
using UnityEngine;

public class SkillControl : MonoBehaviour {


    GameMgr.SKILL_TYPE m_eType = GameMgr.SKILL_TYPE.SKILL_NONE;
    /// <summary>
    /// Must be set before Start runs, or the default SKILL_NONE entry is flagged instead.
    /// </summary>
    public GameMgr.SKILL_TYPE Type
    {
        set { m_eType = value; }
    }

    float m_fSkillTimer;
    float m_fEndTime = 5.0f;
    public float UseTime
    {
        set { m_fEndTime = value; }
    }
	// Use this for initialization
	void Start () {
        SingletonMonoBehaviour<GameMgr>.Instance.SetSkillActive((int)m_eType, true);
	}
	
	// Update is called once per frame
	void Update () {
        m_fSkillTimer += Time.deltaTime;
        if (m_fSkillTimer > m_fEndTime)
        {
            SingletonMonoBehaviour<GameMgr>.Instance.SetSkillActive((int)m_eType, false);
            Destroy(gameObject);
            return;
        }
	}
}
