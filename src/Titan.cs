/*
 * Spawns the equipped titan as a child named "TitanObj" and swaps it when ChangeTitan is called.
 * The shop's equipped index maps to a private enum whose names double as prefab names, and the
 * shop prototype supplies the local position. Index 0 means no titan.
 */
using UnityEngine;

public class Titan : MonoBehaviour 
{
    void Start()
    {
		int iIndex = SingletonMonoBehaviour<ShopMgr>.Instance.GetEquipItemIndex((int)SHOP_ITEM_TYPE.ITEM_TITAN);  

        if (iIndex == (int)TITAN_TYPE.Titan_None)
            return;

        CreateTitan(iIndex);
    }

    private void CreateTitan(int _iIndex)
    {
        // The enum name is used as the prefab name, so enum names and ObjMgr prefab names have to
        // match.
        string strTitanName = ((TITAN_TYPE)_iIndex).ToString();

        ShopItemInfo info = new ShopItemInfo();
        SingletonMonoBehaviour<ShopMgr>.Instance.GetItemProtoInfo(ref info, SHOP_ITEM_TYPE.ITEM_TITAN, _iIndex);

        GameObject TitanObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab(strTitanName)) as GameObject;
        TitanObj.transform.parent = transform;
        TitanObj.transform.localScale = Vector3.one;
        TitanObj.transform.localPosition = info.m_vPos;
        // The fixed name is how ChangeTitan finds the current titan to remove it.
        TitanObj.name = "TitanObj";
    }

    public void ChangeTitan(int _iIndex)
    {
        Transform child = transform.FindChild("TitanObj");
        if (child != null)
        {
            // Unparenting first removes the old titan from this transform right away, because
            // Destroy only takes effect at the end of the frame.
            child.parent = null;
            Destroy(child.gameObject);
        }

        if (_iIndex == (int)TITAN_TYPE.Titan_None)
            return;

        CreateTitan(_iIndex);
    }

    private enum TITAN_TYPE
    {
        Titan_None = 0,
        Titan_Totem,
        Titan_Cat,
        Titan_Bear,
        Titan_Ghost,
        Titan_Stone_Golem,
        Titan_Tree_Golem,
    };
}
