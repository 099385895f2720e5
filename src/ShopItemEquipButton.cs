/*
 * Buy-or-equip button on a shop card. On its first Update it loads the item's prototype and bought
 * flag from ShopMgr. It unlocks free items whose requirement (none, a reincarnation count or a
 * reached grade) is already met, and it sets the price label. Each frame it rechecks the grade
 * unlock and shows one of three states: not bought, bought but not equipped, or equipped in the
 * slot. A short tap on an unbought diamond item opens a confirmation popup whose OK button calls
 * back ItemEnable to pay; a tap on a bought item equips it through ShopMgr and records it in
 * DataMgr.
 */
using UnityEngine;

public class ShopItemEquipButton : CallPopup 
{
    private UILabel     m_ItemLabel         = null;

    /// <summary>
    /// The equip slot used for pets and for the equipped-index lookup; nothing in this class
    /// changes it from 0.
    /// </summary>
    private int         m_iIndex            = 0;
    private int         m_iSlotNum          = 0;
    private bool        m_bBuyItem          = false;

    private bool        m_bInit             = false;
    private SHOP_ITEM_TYPE m_eItemType      = SHOP_ITEM_TYPE.ITEM_END;
    /// <summary>
    /// Filled by ShopMgr in Init; until then its cost type and price are defaults.
    /// </summary>
    private ShopItemInfo m_tItemInfo        = new ShopItemInfo();

    private Vector2     m_vMove             = new Vector2(0.0f, 0.0f);
    private static readonly Color LabelColor_NoneEquip  = new Color(0.5882353f, 0.3529412f, 0.13725491f);
    private static readonly Color LabelColor_Equip      = new Color(0.5294118f, 0.13725491f, 0.019607844f);


    public void SetItemInfo(SHOP_ITEM_TYPE _eType, int _iIndex)
    {
        m_eItemType = _eType;
        m_iIndex = _iIndex;
    }

	// Use this for initialization
	void Start () 
    {
        m_ItemLabel = transform.FindChild("ItemLabel").GetComponent<UILabel>();
	}

    /// <summary>
    /// Loads the prototype on the first Update, using the type and index that ShopItem.Start passed
    /// in through SetItemInfo; m_bInit stops it from running twice.
    /// </summary>
    void Init()
    {
        SingletonMonoBehaviour<ShopMgr>.Instance.GetItemProtoInfo(ref m_tItemInfo, m_eItemType, m_iIndex);
        m_bBuyItem = SingletonMonoBehaviour<ShopMgr>.Instance.GetBuyData(m_eItemType, m_iIndex);
        
        m_bInit = true;
        
        if(m_bBuyItem == false)
        {
            // Items that cost nothing, or whose price is a reincarnation count or grade the player
            // has already reached, are unlocked without payment and saved as bought.
            if (m_tItemInfo.m_eCostType == COST_TYPE.COST_NONE
                || (m_tItemInfo.m_eCostType == COST_TYPE.COST_REINCARNATION && SingletonMonoBehaviour<AchievementBoardMgr>.Instance.GetReincarnationCnt() >= m_tItemInfo.m_iPrice)
                || (m_tItemInfo.m_eCostType == COST_TYPE.COST_GRADE && SingletonMonoBehaviour<DataMgr>.Instance.Grade >= m_tItemInfo.m_iPrice))
            {
                m_bBuyItem = true;
                SingletonMonoBehaviour<ShopMgr>.Instance.SetBuyData(m_eItemType, m_iIndex);
            }
        }
        
        SetItemLabel(m_bBuyItem);
    }

    void SetItemLabel(bool _bBuy)
    {
        if(_bBuy == false)
        {
            switch(m_tItemInfo.m_eCostType)
            {
                case COST_TYPE.COST_DIA:
                    {
                        m_ItemLabel.text = m_tItemInfo.m_iPrice.ToString();
                        // Diamond prices sit 6 units to the right, next to the DiaImg icon; the
                        // grade, reincarnation and bought states centre the label and destroy that
                        // icon.
                        m_ItemLabel.transform.localPosition = new Vector3(6, 0, 0);
                    }
                    break;
                case COST_TYPE.COST_GRADE:
                    {
                        m_ItemLabel.text = m_tItemInfo.m_iPrice.ToString() + "층 도달";
                        m_ItemLabel.transform.localPosition = new Vector3(0, 0, 0);
                        if (transform.FindChild("DiaImg") != null)
                        {
                            Destroy(transform.FindChild("DiaImg").gameObject);
                        }

                    }
                    break;
                case COST_TYPE.COST_REINCARNATION:
                    {
                        m_ItemLabel.text = "환생 " + m_tItemInfo.m_iPrice.ToString() + "회";
                        m_ItemLabel.transform.localPosition = new Vector3(0, 0, 0);
                        if (transform.FindChild("DiaImg") != null)
                        {
                            Destroy(transform.FindChild("DiaImg").gameObject);
                        }
                    }
                    break;
            }
        }
        else
        {
            if (transform.FindChild("DiaImg") != null)
            {
                Destroy(transform.FindChild("DiaImg").gameObject);
            }

            m_ItemLabel.transform.localPosition = Vector3.zero;
        }
    }

	// Update is called once per frame
	void Update ()
    {
        if(m_bInit == false)
        {
            Init();
        }

        // CheckEnable runs every frame, so a grade-gated item unlocks as soon as the grade is
        // reached, not only at Init.
        CheckEnable();

        int iEquipIndex = SingletonMonoBehaviour<DataMgr>.Instance.GetEquipItemIndex(m_eItemType, m_iSlotNum);
        
        if(m_bBuyItem == false)
        {
            gameObject.GetComponent<UISprite>().spriteName = "Shop_Button_0";
        }
        else
        {
            // An item counts as equipped when its index matches the one DataMgr holds for this
            // type and slot.
            if (m_iIndex != iEquipIndex)
            {
                m_ItemLabel.text = "장착";
                m_ItemLabel.effectColor = LabelColor_NoneEquip;
                gameObject.GetComponent<UISprite>().spriteName = "Shop_Button_1";
            }
            else
            {
                m_ItemLabel.text = "장착중";
                m_ItemLabel.effectColor = LabelColor_Equip;
                gameObject.GetComponent<UISprite>().spriteName = "Shop_Button_2";
            }
        }
	}

    void CheckEnable()
    {
        if(m_tItemInfo.m_eCostType == COST_TYPE.COST_GRADE && SingletonMonoBehaviour<DataMgr>.Instance.Grade >= m_tItemInfo.m_iPrice)
        {
            // SetBuyData is called only on the first unlock, but the label is reapplied every
            // frame while the grade condition holds.
            if (m_bBuyItem == false)
                SingletonMonoBehaviour<ShopMgr>.Instance.SetBuyData(m_eItemType, m_iIndex);
            m_bBuyItem = true;
            
            SetItemLabel(m_bBuyItem);
        }
    }

    void OnDrag(Vector2 delta)
    {
        m_vMove += delta;
    }

    public void ItemEnable()
    {
        // Diamonds are deducted and the item is marked bought only when ShopMgr accepts the
        // purchase.
        if(SingletonMonoBehaviour<ShopMgr>.Instance.SetBuyData(m_eItemType, m_iIndex) == true)
        {
            SingletonMonoBehaviour<DataMgr>.Instance.Diamond -= m_tItemInfo.m_iPrice;
            m_bBuyItem = true;
            SetItemLabel(m_bBuyItem);
        }
    }

    void BuyItem()
    {
        // Only diamond-priced items can be bought directly; the other cost types unlock through
        // Init or CheckEnable.
        if(m_tItemInfo.m_eCostType == COST_TYPE.COST_DIA)
        {
            int iDia = SingletonMonoBehaviour<DataMgr>.Instance.Diamond;

            if(iDia >= m_tItemInfo.m_iPrice)
            {
                GameObject popup = CreatePopup("Buy_Check_Popup");
                if (popup == null)
                {
                    return;
                }

                // The OK button keeps a reference to this button so that its click can call
                // ItemEnable.
                popup.transform.FindChild("OK_Button").GetComponent<ShopItemBuy>().SHOP_BUTTON_OBJ = this;
                popup.transform.FindChild("OK_Button").GetComponent<ShopItemBuy>().ITEM_NAME = m_tItemInfo.m_strName;
            }
            else
            {
                CreatePopup("Buy_Fail_Popup");
            }
        }
    }

    void OnClick()
    {
        // ITEM_END is the default type, which means SetItemInfo was never called.
        if (m_eItemType == SHOP_ITEM_TYPE.ITEM_END)
        {
            return;
        }

        if(m_vMove.magnitude < 6.0f)
        {
            if(m_bBuyItem == false)
            {
                BuyItem();
            }
            else
            {
                if(m_eItemType == SHOP_ITEM_TYPE.ITEM_TITAN)
                {
                    SingletonMonoBehaviour<ShopMgr>.Instance.ChangePet(m_iIndex, m_iSlotNum);
                }
                else
                {
                    SingletonMonoBehaviour<ShopMgr>.Instance.ChangeItem(m_eItemType, m_iIndex);
                }
                SingletonMonoBehaviour<DataMgr>.Instance.SetItem(m_eItemType, m_tItemInfo, m_iSlotNum);
            }
        }

        // The drag sum resets after every click, as in ShopItem.
        m_vMove = new Vector2(0.0f, 0.0f);
    }
}
