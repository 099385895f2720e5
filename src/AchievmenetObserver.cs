/*
 * Makes sure the achievement manager is initialised when this object starts. On click it removes
 * the pending new-achievement label, clearing the manager's reference before destroying the
 * object.
 */
using UnityEngine;

public class AchievmenetObserver : MonoBehaviour {

	void Start () 
	{
        SingletonMonoBehaviour<AchievementBoardMgr>.Instance.Init();
	}

    void OnClick()
    {
        GameObject KeepGameObject = SingletonMonoBehaviour<AchievementBoardMgr>.Instance.NEW_LABELOBJ;
        if (KeepGameObject != null)
        {
            Debug.Log("Destroy Label");
            SingletonMonoBehaviour<AchievementBoardMgr>.Instance.NEW_LABELOBJ = null;
            DestroyObject(KeepGameObject);
        }
    }
}
