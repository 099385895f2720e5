/*
 * Shows the equipped item for one shop category and slot. OnEnable reads the equipped item, sets
 * its sprite and makes its index the shop manager's selected index. Each Update then redraws the
 * sprite, name and option text for whatever index is selected, so a selection changed elsewhere
 * appears here. Titan items also get a half-size sprite and a second option line.
 */
using UnityEngine;

public class ShopEquipItemView : MonoBehaviour
{
    [SerializeField]
    private int m_iSlotNumber;
    private UILabel m_ItemNameLabel;
    private UILabel m_ItemOptionLabel;
    [SerializeField]
    private SHOP_ITEM_TYPE m_eType = SHOP_ITEM_TYPE.ITEM_END;
    private string m_strImgName = string.Empty;

    void Start()
    {
    }

    /// <summary>
    /// Runs on every enable, so reopening the view resets the shop selection to the equipped item
    /// and fetches the labels that Update writes to.
    /// </summary>
    void OnEnable()
    {
        ShopItemInfo tInfo;
        tInfo = new ShopItemInfo();
        SingletonMonoBehaviour<DataMgr>.Instance.GetEquipItemInfo(ref tInfo, m_eType, m_iSlotNumber);
        m_strImgName = SingletonMonoBehaviour<ShopMgr>.Instance.TypeImgHeaderString(m_eType);
        // The sprite name is the category prefix followed by the item index.
        GetComponent<UISprite>().spriteName = m_strImgName + tInfo.m_iIndex.ToString();
        SingletonMonoBehaviour<ShopMgr>.Instance.SetSelectIndex(tInfo.m_iIndex);
        m_ItemNameLabel = transform.FindChild("Name").GetComponent<UILabel>();
        m_ItemOptionLabel = transform.FindChild("Option").GetComponent<UILabel>();
    }
    // Update is called once per frame
    void Update()
    {
        int iIndex = SingletonMonoBehaviour<ShopMgr>.Instance.GetSelectIndex();
        GetComponent<UISprite>().spriteName = m_strImgName + iIndex.ToString();
        ShopItemInfo tInfo;
        tInfo = new ShopItemInfo();
        SingletonMonoBehaviour<ShopMgr>.Instance.GetItemProtoInfo(ref tInfo, m_eType, iIndex);
        if (m_eType != SHOP_ITEM_TYPE.ITEM_TITAN)
        {
            SetItemDesc(tInfo);
        }
        else
        {
            // SetItemDesc fills the titan's second option line; SetTitanDesc then writes its name
            // and buff over the first.
            SetItemDesc(tInfo);
            SetTitanDesc(tInfo);
        }
    }
    void SetTitanDesc(ShopItemInfo _tInfo)
    {
        UISprite tSprite = GetComponent<UISprite>();
        // MakePixelPerfect first resets the sprite to its source size, so halving it on every
        // frame gives the same half size each time instead of shrinking further.
        tSprite.MakePixelPerfect();
        int iWidth = tSprite.width / 2;
        int iHeight = tSprite.height / 2;
        tSprite.SetDimensions(iWidth, iHeight);
        m_ItemNameLabel.text = _tInfo.m_strName;
        m_ItemOptionLabel.text = _tInfo.m_strDesc;
    }
    void SetItemDesc(ShopItemInfo _tInfo)
    {
        m_ItemNameLabel.text = _tInfo.m_strName;

        string strOption = string.Empty;
        switch(_tInfo.m_eOptionType)
        {
            case DataMgr.OPTION_TYPE.TAP_DPS:
                strOption = "탭 DPS";
                break;
            case DataMgr.OPTION_TYPE.CARITICAL_PROBABILITY:
                strOption = "크리티컬 확률";
                break;
            case DataMgr.OPTION_TYPE.GOLD_INCREASE:
                strOption = "골드 ";
                break;
            case DataMgr.OPTION_TYPE.TAP_DAMAGE:
                strOption = "탭 데미지 ";
                break;
            case DataMgr.OPTION_TYPE.ALLDAMAGE_INCREASE:
                strOption = "모든 데미지";
                break;
        }
        // Only titans have this second line, which shows their tap damage bonus.
        if(SHOP_ITEM_TYPE.ITEM_TITAN == m_eType)
        {
            transform.FindChild("Option_1").GetComponent<UILabel>().text = "탭데미지" + _tInfo.m_iTapDamageValue.ToString() + "% 증가";
        }
        // The option text is the type label, then the value and a percent sign; a type with no
        // case shows only the number.
        m_ItemOptionLabel.text = strOption+_tInfo.m_iOptionValue.ToString()+"% 증가";
    }
}
