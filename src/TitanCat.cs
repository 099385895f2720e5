/*
 * Cat titan skill: spawns a gold chest and stays active for 1 s. It sets no skill type or value,
 * and it leaves DataMgr's RENEWAL flag alone.
 */
using UnityEngine;

public class TitanCat : TitanBase
{
    void Start()
    {
        SKILL_ACTIVETIME = 1f;
    }

    protected override void SkillEnable()
    {
        SKILL_ACTIVE = true;

        try
        {
            GameObject ChestObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("TitanGoldChest")) as GameObject;
            // The chest holds four times the current stage gold; for example, 250 gold gives 1000.
            // Any error while building the chest is swallowed.
            ChestObj.GetComponent<GoldChest>().Gold = SingletonMonoBehaviour<GameMgr>.Instance.GetCurrentStageGold() * 4;
            ChestObj.GetComponent<GoldChest>().NON_ROTATION = true;
            ChestObj.transform.FindChild("Effect_Label").GetComponent<InitPosition>().POSITION = new Vector3(0f, 18f, 0f);
        }
        catch
        { }
    }

    protected override void SkillDisable()
    {
        SKILL_ACTIVE = false;
        SKILL_ENABLE = false;
    }
}
