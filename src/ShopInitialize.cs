/*
 * On destroy, resets the shop menu if its manager exists, and detaches from the parent.
 */
using UnityEngine;

public class ShopInitialize : MonoBehaviour
{
    void OnDestroy()
    {
        if(SingletonMonoBehaviour<ShopMgr>.IsInit)
        {
            SingletonMonoBehaviour<ShopMgr>.Instance.InitMenu();
        }
        transform.parent = null;
    }
}
