/*
 * Base for click handlers that open popups. The named prefab is instantiated as a child of the
 * scene object named PopupWindow, placed at that parent's origin with unit scale, and returned to
 * the caller.
 */
using UnityEngine;

public class CallPopup : MonoBehaviour
{
    protected GameObject CreatePopup(string _strPopupName)
    {
        GameObject newPopup = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab(_strPopupName)) as GameObject;
        GameObject parentTarget = GameObject.Find("PopupWindow").gameObject;
        newPopup.transform.parent = parentTarget.transform;
        newPopup.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        newPopup.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        return newPopup;
    }
}
