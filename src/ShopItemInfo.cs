/*
 * A plain data record for one shop item with no behaviour of its own: an option type and value,
 * its name and description, its cost and a position.
 */
using UnityEngine;

/// <summary>
/// One shop item as ShopMgr defines it.
/// </summary>
public class ShopItemInfo
{
    public int                  m_iIndex;
    public DataMgr.OPTION_TYPE  m_eOptionType;
    public string               m_strName;
    public string               m_strDesc;
    public int                  m_iOptionValue;
    public COST_TYPE            m_eCostType;
    public int                  m_iPrice;
    public Vector3              m_vPos;
    public int                  m_iTapDamageValue;
}
