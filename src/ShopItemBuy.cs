/*
 * Backs the OK button of the purchase confirmation popup: Start writes the item name into the Desc
 * label, and a click calls ItemEnable on the equip button that opened the popup.
 */
using UnityEngine;

public class ShopItemBuy : MonoBehaviour 
{
    private string m_strItemName                    = string.Empty;
    private ShopItemEquipButton pShopButtonObj      = null;
    
    public string ITEM_NAME
    {
        set
        {
            m_strItemName = value;
        }
    }

    public ShopItemEquipButton SHOP_BUTTON_OBJ
    {
        set
        {
            pShopButtonObj = value;
        }
    }

	// Use this for initialization
	void Start ()
    {
        UILabel label = transform.FindChild("Desc").GetComponent<UILabel>();
        label.text = m_strItemName + "을(를) 구매합니다.";
	}

    void OnClick()
    {
        if (pShopButtonObj != null)
        {
            pShopButtonObj.ItemEnable();
        }
    }
}
