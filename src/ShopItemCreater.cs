/*
 * Fills a shop tab for the serialized item type. Start asks ShopMgr how many prototypes exist and
 * instantiates that many copies of the type's card prefab under this object. It gives each card
 * its type and an index from 0 to count − 1, then asks the UIGrid to lay the cards out.
 */
using UnityEngine;

public class ShopItemCreater : MonoBehaviour 
{
    [SerializeField]
    private SHOP_ITEM_TYPE m_eType  = SHOP_ITEM_TYPE.ITEM_END;
    
	// Use this for initialization
	void Start () 
    {
        int iCount = SingletonMonoBehaviour<ShopMgr>.Instance.GetItemProtoCnt(m_eType);

        string strResourceName = string.Empty;
        switch(m_eType)
        {
            case SHOP_ITEM_TYPE.ITEM_COSTUME:
                strResourceName = "ShopItemCostume";
                break;
            case SHOP_ITEM_TYPE.ITEM_WEAPON:
                strResourceName = "ShopItemWeapon";
                break;
            case SHOP_ITEM_TYPE.ITEM_ACCESSORY:
                strResourceName = "ShopItemAccessory";
                break;
            case SHOP_ITEM_TYPE.ITEM_TITAN:
                strResourceName = "ShopItemTitan";
                break;
        }


        for(int i = 0; i < iCount; ++i)
        {
            GameObject Item = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab(strResourceName)) as GameObject;
            Item.transform.parent = transform;
            Item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            Item.GetComponent<ShopItem>().SetItemInfo(m_eType, i);
        }

        UIGrid grid = GetComponent<UIGrid>();
        // Setting repositionNow makes the grid lay out the newly parented cards.
        grid.repositionNow = true;
	}
}
