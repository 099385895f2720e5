/*
 * Stone golem titan skill: a critical damage buff of value 20 for 20 s. Enable and disable both
 * set DataMgr's RENEWAL flag, and enable also shows a label and a timer with index 6.
 */
using UnityEngine;

public class TitanStoneGolem : TitanBase
{
    void Start()
    {
        SKILL_TYPE = TITAN_SKILL_TYPE.SKILL_BUFF_CRITICAL_DAMAGE;
        SKILL_VALUE = 20;
        SKILL_ACTIVETIME = 20f;
    }

    protected override void SkillEnable()
    {
        SKILL_ACTIVE = true;
        SingletonMonoBehaviour<DataMgr>.Instance.RENEWAL = true;

        CreateObj("Effect_Label", new Vector3(0f, 160f, 0f), new Vector3(1.8f, 1.8f, 0f));
        CreateTimer("SkillTimer", new Vector3(-23f, 140f, 0f), 6, SKILL_ACTIVETIME);
    }

    protected override void SkillDisable()
    {
        SKILL_ACTIVE = false;
        SKILL_ENABLE = false;
        SingletonMonoBehaviour<DataMgr>.Instance.RENEWAL = true;
    }
}
