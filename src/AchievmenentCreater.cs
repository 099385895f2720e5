/*
 * Fills its grid with one "AchievementBar" prefab per achievement, gives each bar its list index,
 * and then flags the UIGrid to reposition the new children.
 */
using UnityEngine;

public class AchievmenentCreater : MonoBehaviour {

	void Start () 
	{
        int iChildCount = SingletonMonoBehaviour<AchievementBoardMgr>.Instance.GetAchievmentCount();

        for (int i = 0; i < iChildCount; ++i)
        {
            GameObject InstObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("AchievementBar")) as GameObject;
            InstObj.transform.parent = gameObject.transform;

            InstObj.GetComponent<AchievementBar>().Index = i;
        }

        GetComponent<UIGrid>().repositionNow = true;
	}
}
