/*
 * Shop tab button. It registers its Controller child with the shop manager under its own object
 * name. It tints itself and its label white while that name is the current shop, and grey
 * otherwise. On click it switches the shop to its name.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour
{
    private UISprite m_LabelObj;
    private string m_strName;
    /// <summary>
    /// RGB 180, 170, 170 scaled to the 0 to 1 range.
    /// </summary>
    static readonly Color LabelColor = new Color(180 / 255f, 170 / 255f, 170 / 255f);

    void Start()
    {
        m_strName = gameObject.name;
        m_LabelObj = transform.FindChild("Menu_Label").GetComponent<UISprite>();
        SingletonMonoBehaviour<ShopMgr>.Instance.AddShopObj(m_strName, transform.FindChild("Controller").gameObject);
    }

    void FixedUpdate()
    {
        string strCurName = SingletonMonoBehaviour<ShopMgr>.Instance.CurrentShop;
        // The colour is checked every physics step, so a tab changed elsewhere updates here
        // without a callback.
        if(strCurName == m_strName)
        {
            GetComponent<UISprite>().color = Color.white;
            m_LabelObj.color = Color.white;
        }
        else
        {
            GetComponent<UISprite>().color = LabelColor;
            m_LabelObj.color = LabelColor;
        }
    }

    void OnClick()
    {
        // An empty object name is never sent to the shop manager.
        if(m_strName.Length > 0)
        {
            SingletonMonoBehaviour<ShopMgr>.Instance.ChangeMenu(m_strName);
        }
    }
}
