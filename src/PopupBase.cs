/*
 * Base for popups: it raises the game manager's popup flag when created and clears it when Escape
 * destroys the popup.
 */
using UnityEngine;

public class PopupBase : MonoBehaviour
{
    void Awake()
    {
        SingletonMonoBehaviour<GameMgr>.Instance.PopUpOn = true;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SingletonMonoBehaviour<GameMgr>.Instance.PopUpOn = false;
            Destroy(gameObject);
            return;
        }
    }
}
