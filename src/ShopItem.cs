/*
 * Shows one shop item card. Start picks the preview sprite from the shop's type prefix and the
 * index given by SetItemInfo, and it passes the same type and index to the card's equip button. A
 * short tap selects the card in ShopMgr and highlights it, and Update drops the highlight once
 * another index is selected.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    private UISprite    m_PreviewSprite;

    private SHOP_ITEM_TYPE m_eType          = SHOP_ITEM_TYPE.ITEM_END;
    private int m_iIndex                    = 0;

    private Vector2 m_vMove                 = new Vector2(0.0f, 0.0f);
    
    public void SetItemInfo(SHOP_ITEM_TYPE _eType, int _iIndex) 
    {
        m_eType = _eType;
        m_iIndex = _iIndex;
    }

	// Use this for initialization
	void Start ()
    {
        string strTypeName = SingletonMonoBehaviour<ShopMgr>.Instance.TypeImgHeaderString(m_eType);
        m_PreviewSprite = transform.FindChild("PreviewImg").GetComponent<UISprite>();
        m_PreviewSprite.spriteName = strTypeName + m_iIndex.ToString();
        if(m_eType == SHOP_ITEM_TYPE.ITEM_TITAN)
        {
            // Titan previews are set to their native pixel size and then halved.
            m_PreviewSprite.MakePixelPerfect();
            m_PreviewSprite.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }

        ShopItemEquipButton ItemButton = transform.FindChild("EQButton").GetComponent<ShopItemEquipButton>();
        ItemButton.SetItemInfo(m_eType, m_iIndex);
    }

    void Update()
    {
        int iSelectIndex = SingletonMonoBehaviour<ShopMgr>.Instance.GetSelectIndex();
        if (iSelectIndex != m_iIndex)
        {
            gameObject.GetComponent<UISprite>().spriteName = "Shop_ItemView_0";
        }
    }

    void OnDrag(Vector2 delta)
    {
        m_vMove += delta;
    }

    void OnClick()
    {
        // Drag deltas add up between clicks, so a click is ignored unless the net movement stays
        // under 6 units; the sum resets after every click.
        if (m_vMove.magnitude < 6.0f)
        {
            SingletonMonoBehaviour<ShopMgr>.Instance.SetSelectIndex(m_iIndex);
            gameObject.GetComponent<UISprite>().spriteName = "Shop_ItemView_1";
        }

        m_vMove = Vector2.zero;
    }
}
