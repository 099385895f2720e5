/*
 * Keeps the shop catalogue and the player's shop state for four item categories, indexed by
 * casting SHOP_ITEM_TYPE to int: a fixed item table built in code, a bought flag per item, the
 * equipped item restored at load, and the registered menu panels. Init builds the table before
 * reading the save file, because loading only updates flags the table already holds. InitMenu
 * writes the save file before clearing the panels. Item and pet changes go to the scene's Player
 * and Titan components, found by object name.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class ShopMgr : SingletonMonoBehaviour<ShopMgr>
{
	private Player PlayerObj;
	private Titan TitanObj;
	/// <summary>
	/// One dictionary per category, keyed by item index; the array length of 4 sets how many
	/// categories are loaded and saved.
	/// </summary>
	private Dictionary<int, ShopItemInfo>[] m_DicShopItemProto = new Dictionary<int, ShopItemInfo>[4];
	/// <summary>
	/// Bought flags per category; every table item starts false, and only keys already present here
	/// take a value from the file.
	/// </summary>
	private Dictionary<int, bool>[] m_DicShopItemUseData = new Dictionary<int, bool>[4];
	private Dictionary<String, GameObject> m_DicShop = new Dictionary<string, GameObject>();
	/// <summary>
	/// Maps a category to its equipped item key, filled only by LoadShopData when the saved key
	/// exists in that category's table.
	/// </summary>
	private Dictionary<int, int> m_DicShopEquipItemData = new Dictionary<int, int>();

	/// <summary>
	/// Starts at -1 until SetSelectIndex is called; the shop only stores and returns it.
	/// </summary>
	private int m_iSelectIndex = -1;
	private String m_strCurrentShop = "Shop_Costume";

	public String CurrentShop
	{
		get { return m_strCurrentShop; }
	}

	public override void Init()
	{
		// Init Fuction
		FindPlayerObj();

		// Both arrays need a dictionary in each slot before ReadShopProtoInfo adds to them.
		for (int i = 0; i < m_DicShopItemProto.Length; i++)
		{
			m_DicShopItemProto[i] = new Dictionary<int, ShopItemInfo>();
			m_DicShopItemUseData[i] = new Dictionary<int, bool>();
		}
		// read proto data ( TableFile )
		ReadShopProtoInfo();
		LoadShopData();
	}

	private void FindPlayerObj()
	{
		// 유니티 내의 Obj중 플레이어 Obj에 있는 Player 사용
		var PlayerObjTmp = GameObject.Find("PlayerChar");
		// Leaves PlayerObj null when no PlayerChar object exists; ChangeItem repeats the lookup.
		if (PlayerObjTmp == null)
		{
			return;
		}
		PlayerObj = PlayerObjTmp.GetComponent<Player>();
	}
	private void LoadShopData()
	{
		try
		{
			string path = Application.persistentDataPath + "ItemData";
			// Without a file the table defaults stay: every flag false and no equipped key
			// recorded.
			if (File.Exists(path))
			{
				using FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
				BinaryReader reader = new BinaryReader(file);

				// Per category in order: an Int32 equipped key, an Int32 count, then that many
				// pairs of Int32 key and Boolean flag, matching SaveShopData.
				for (int i = 0; i < m_DicShopItemUseData.Length; i++)
				{
					int iItemKey = reader.ReadInt32();
					if (m_DicShopItemProto[i].ContainsKey(iItemKey))
					{
						ShopItemInfo tInfo = m_DicShopItemProto[i][iItemKey];
						// A saved equipped key is applied through DataMgr.SetItem with 0 as the
						// last argument and remembered for GetEquipItemIndex; an unknown key is
						// skipped.
						SingletonMonoBehaviour<DataMgr>.Instance.SetItem((SHOP_ITEM_TYPE)i, tInfo, 0);
						// Equip 아이템 임시 저장
						m_DicShopEquipItemData.Add(i,iItemKey);
            }

					int iCnt = reader.ReadInt32();
					for (int j = 0; j < iCnt; j++)
					{
						int  iKey = reader.ReadInt32();
						bool bValue = reader.ReadBoolean();

						// Flags for keys missing from the table are still read and then dropped,
						// so the stream stays aligned for the next entry.
						if (m_DicShopItemUseData[i].ContainsKey(iKey ))
						{
							m_DicShopItemUseData[i][iKey] = bValue;
				        }
			        }
		        }
				reader.Close();
				file.Close();
			}
			        } catch {
				// Any read failure, such as a file holding fewer than four categories, ends up
				// here; categories read before it keep their values.
				Debug.Log("ConvertError");
	}
}

	private void SaveShopData()
	{
		string path = Application.persistentDataPath + "ItemData";
		FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write);
		BinaryWriter writer = new BinaryWriter(file);

		for (int i = 0; i < m_DicShopItemUseData.Length; i++)
		{
			Dictionary<int, bool>.Enumerator iter = m_DicShopItemUseData[i].GetEnumerator();
			// The key written is what DataMgr reports as equipped for this category, not the value
			// held in m_DicShopEquipItemData.
			int iActivateItemKey = SingletonMonoBehaviour<DataMgr>.Instance.GetEquipItemIndex((SHOP_ITEM_TYPE)i, 0);
			int iCnt = m_DicShopItemUseData[i].Count;
			writer.Write(iActivateItemKey);
			writer.Write(iCnt);
			// Write All DataMgr
			while (iter.MoveNext())
			{
				// Pairs are written in dictionary enumeration order; LoadShopData looks each key
				// up, so the order does not matter.
				KeyValuePair<int, bool> KeyValue = iter.Current;
				writer.Write(KeyValue.Key);
				writer.Write(KeyValue.Value);
		}
	}
		writer.Close();
		file.Close();
	}

	// Get, Set
	public bool GetBuyData(SHOP_ITEM_TYPE _eType, int _iIndex)
	{
		// Returns false only for an out-of-range category; an index absent from the table returns
		// true.
		if ((int)_eType >= m_DicShopItemUseData.Length)
	{
			Debug.Log("Load Fail");
			return false;
		}
		if (m_DicShopItemUseData[(int)_eType].ContainsKey(_iIndex))
		{
			return m_DicShopItemUseData[(int)_eType][_iIndex];
	}
		return true;
}
	public bool SetBuyData(SHOP_ITEM_TYPE _eType, int _iIndex)
		{
		if ((int)_eType >= m_DicShopItemUseData.Length)
			{
			Debug.Log("Load Fail");
			return false;
			}
		// Marks the item bought, adding the index when the table lacks it, so the next save writes
		// it.
		if (m_DicShopItemUseData[(int)_eType].ContainsKey(_iIndex))
			{
			m_DicShopItemUseData[(int)_eType][_iIndex] = true;
	}
		else
	{
			m_DicShopItemUseData[(int)_eType].Add(_iIndex, true);
		}
		return true;
}

	private void ReadShopProtoInfo()
	{
		// Costume
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_COSTUME, 0, "허름한 작업복", string.Empty, DataMgr.OPTION_TYPE.TAP_DPS, 0, COST_TYPE.COST_NONE, 0, new Vector3(0.0f, 0.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_COSTUME, 1, "겨울용 곰옷", string.Empty, DataMgr.OPTION_TYPE.TAP_DPS, 1, COST_TYPE.COST_GRADE, 100, new Vector3(0.0f, 0.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_COSTUME, 2, "신상 토끼", string.Empty, DataMgr.OPTION_TYPE.TAP_DPS, 1, COST_TYPE.COST_REINCARNATION, 2, new Vector3(0.0f, 0.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_COSTUME, 3, "드라큘라", string.Empty, DataMgr.OPTION_TYPE.TAP_DPS, 2, COST_TYPE.COST_DIA, 100, new Vector3(0.0f, 0.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_COSTUME, 4, "아빠는 요리사", string.Empty, DataMgr.OPTION_TYPE.TAP_DPS, 2, COST_TYPE.COST_DIA, 100, new Vector3(0.0f, 0.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_COSTUME, 5, "흔한 해변의 변태남", string.Empty, DataMgr.OPTION_TYPE.TAP_DPS, 3, COST_TYPE.COST_DIA, 250, new Vector3(0.0f, 0.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_COSTUME, 6, "헐리웃 닌자", string.Empty, DataMgr.OPTION_TYPE.TAP_DPS, 3, COST_TYPE.COST_DIA, 250, new Vector3(0.0f, 0.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_COSTUME, 7, "이 몸이 왕이시다", string.Empty, DataMgr.OPTION_TYPE.TAP_DPS, 4, COST_TYPE.COST_DIA, 500, new Vector3(0.0f, 0.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_COSTUME, 8, "이번생은 망했어..", string.Empty, DataMgr.OPTION_TYPE.TAP_DPS, 6, COST_TYPE.COST_DIA, 800, new Vector3(0.0f, 0.0f, 0.0f));

		// Hammer
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_WEAPON, 0, "허름한 노동자의 삽", string.Empty, DataMgr.OPTION_TYPE.CARITICAL_PROBABILITY, 0, COST_TYPE.COST_NONE, 0, new Vector3(0.0f, 0.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_WEAPON, 1, "미국식 포크", string.Empty, DataMgr.OPTION_TYPE.CARITICAL_PROBABILITY, 1, COST_TYPE.COST_GRADE, 100, new Vector3(0.0f, 0.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_WEAPON, 2, "전사의 대검", string.Empty, DataMgr.OPTION_TYPE.CARITICAL_PROBABILITY, 1, COST_TYPE.COST_DIA, 100, new Vector3(0.0f, 0.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_WEAPON, 3, "폭풍 드릴", string.Empty, DataMgr.OPTION_TYPE.CARITICAL_PROBABILITY, 2, COST_TYPE.COST_DIA, 250, new Vector3(0.0f, 0.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_WEAPON, 4, "꾸에에에엨", string.Empty, DataMgr.OPTION_TYPE.CARITICAL_PROBABILITY, 2, COST_TYPE.COST_DIA, 250, new Vector3(0.0f, 0.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_WEAPON, 5, "고대 왕국의 뚜러뻥", string.Empty, DataMgr.OPTION_TYPE.CARITICAL_PROBABILITY, 3, COST_TYPE.COST_DIA, 500, new Vector3(0.0f, 0.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_WEAPON, 6, "농약 먹은 당근", string.Empty, DataMgr.OPTION_TYPE.CARITICAL_PROBABILITY, 3, COST_TYPE.COST_DIA, 500, new Vector3(0.0f, 0.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_WEAPON, 7, "방사능을 극복한 생선", string.Empty, DataMgr.OPTION_TYPE.CARITICAL_PROBABILITY, 4, COST_TYPE.COST_DIA, 800, new Vector3(0.0f, 0.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_WEAPON, 8, "청룡도", string.Empty, DataMgr.OPTION_TYPE.CARITICAL_PROBABILITY, 6, COST_TYPE.COST_DIA, 1200, new Vector3(0.0f, 0.0f, 0.0f));

		// Accessory
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_ACCESSORY, 0, "낡은검", string.Empty, DataMgr.OPTION_TYPE.TAP_DAMAGE, 0, COST_TYPE.COST_NONE, 0, new Vector3(0.0f, 3.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_ACCESSORY, 1, "크기만 큰 대검", string.Empty, DataMgr.OPTION_TYPE.TAP_DAMAGE, 5, COST_TYPE.COST_REINCARNATION, 2, new Vector3(0.0f, 4.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_ACCESSORY, 2, "허세용 쌍검", string.Empty, DataMgr.OPTION_TYPE.TAP_DAMAGE, 5, COST_TYPE.COST_DIA, 100, new Vector3(0.0f, 3.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_ACCESSORY, 3, "안나가는 바주카포", string.Empty, DataMgr.OPTION_TYPE.TAP_DAMAGE, 10, COST_TYPE.COST_DIA, 250, new Vector3(0.0f, 3.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_ACCESSORY, 4, "전쟁노래깃발", string.Empty, DataMgr.OPTION_TYPE.TAP_DAMAGE, 10, COST_TYPE.COST_DIA, 250, new Vector3(10.0f, 9.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_ACCESSORY, 5, "테일러 기타", string.Empty, DataMgr.OPTION_TYPE.TAP_DAMAGE, 15, COST_TYPE.COST_DIA, 500, new Vector3(8.0f, 2.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_ACCESSORY, 6, "빙수용 결정", string.Empty, DataMgr.OPTION_TYPE.TAP_DAMAGE, 15, COST_TYPE.COST_DIA, 500, new Vector3(0.0f, 18.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_ACCESSORY, 7, "코스프레 날개", string.Empty, DataMgr.OPTION_TYPE.TAP_DAMAGE, 20, COST_TYPE.COST_DIA, 800, new Vector3(0.0f, 5.0f, 0.0f));
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_ACCESSORY, 8, "할로윈 악마 날개", string.Empty, DataMgr.OPTION_TYPE.TAP_DAMAGE, 25, COST_TYPE.COST_DIA, 1200, new Vector3(0.0f, 5.0f, 0.0f));

		// Titan
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_TITAN, 0, "없음", string.Empty, DataMgr.OPTION_TYPE.SINGLE_OPTION, 0, COST_TYPE.COST_NONE, 0, new Vector3(0.0f, 0.0f, 0.0f),1);
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_TITAN, 1, "토템", "DPS를 0.4% 증가 버프 발동", DataMgr.OPTION_TYPE.SINGLE_OPTION, 5, COST_TYPE.COST_GRADE, 100, new Vector3(0.0f, 109.0f, 0.0f),1);
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_TITAN, 2, "복고양이", "보물상자 발견!", DataMgr.OPTION_TYPE.SINGLE_OPTION, 5, COST_TYPE.COST_DIA, 100, new Vector3(0.0f, 113.0f, 0.0f),2);
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_TITAN, 3, "콜라곰", "서번트의 데미지를 1.5배 증가 버프 발동", DataMgr.OPTION_TYPE.SINGLE_OPTION, 8, COST_TYPE.COST_DIA, 250, new Vector3(0.0f, 110.0f, 0.0f),2);
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_TITAN, 4, "악령", "DPS를 0.8% 증가 버프 발동", DataMgr.OPTION_TYPE.SINGLE_OPTION, 5, COST_TYPE.COST_DIA, 250, new Vector3(0.0f, 110.0f, 0.0f),2);
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_TITAN, 5, "스톤골렘", "크리티컬 데미지 20% 증가 버프 발동", DataMgr.OPTION_TYPE.SINGLE_OPTION, 5, COST_TYPE.COST_DIA, 500, new Vector3(0.0f, 110.0f, 0.0f),2);
		CreateItemInfo(SHOP_ITEM_TYPE.ITEM_TITAN, 6, "나무정령", "크리티컬 확률 10% 증가 버프 발동", DataMgr.OPTION_TYPE.SINGLE_OPTION, 10, COST_TYPE.COST_DIA, 500, new Vector3(0.0f, 113.0f, 0.0f), 2);
	}

	// Costume, Accessory, Hammer, Titan 사용
	private void CreateItemInfo(SHOP_ITEM_TYPE _eItemType, int _iIndex, string _strName, string _strDesc, DataMgr.OPTION_TYPE _eOptionType, int _iOptionValue, COST_TYPE _eCostType, int _iPrice, Vector3 _vPos, int _iTapDamageValue = 0)
	{
		ShopItemInfo tInfo;

		tInfo = new ShopItemInfo();
		tInfo.m_iIndex = _iIndex;
		tInfo.m_eOptionType = _eOptionType;
		tInfo.m_strName = _strName;
		tInfo.m_strDesc = _strDesc;
		tInfo.m_iOptionValue = _iOptionValue;
		tInfo.m_eCostType = _eCostType;
		tInfo.m_iPrice = _iPrice;
		tInfo.m_vPos = _vPos;
		tInfo.m_iTapDamageValue = _iTapDamageValue;

		// Every table item also gets a bought flag of false, which LoadShopData may later
		// overwrite from the file.
		m_DicShopItemProto[(int)_eItemType].Add(_iIndex, tInfo);
		m_DicShopItemUseData[(int)_eItemType].Add(_iIndex, false);
	}

	public int GetEquipItemIndex(int _iKey)
	{
		// A category whose equipped key was not restored gives 0.
		if (!m_DicShopEquipItemData.ContainsKey(_iKey))
		{
			return 0;
		}
		return m_DicShopEquipItemData[_iKey];
	}

	// ShopMenu UI
	public void AddShopObj(String _strKey, GameObject _pShopObj)
	{
		// Registering the same key again replaces the stored panel.
		if (m_DicShop.ContainsKey(_strKey))
		{
			m_DicShop[_strKey] = _pShopObj;
		}
		else
		{
			m_DicShop.Add(_strKey, _pShopObj);
		}
	}
	public void ChangeMenu(String _strKey)
	{
		// Every registered panel is hidden first; an unknown key leaves all of them hidden and
		// CurrentShop unchanged.
		Dictionary<String, GameObject>.Enumerator iter = m_DicShop.GetEnumerator();
		while(iter.MoveNext())
		{
			iter.Current.Value.SetActive(false);
		}
		if (m_DicShop.ContainsKey(_strKey))
		{
			m_DicShop[_strKey].SetActive(true);
			m_strCurrentShop = _strKey;
		}
	}

	// Get Item Proto
	public void GetItemProtoInfo(ref ShopItemInfo _tInfo, SHOP_ITEM_TYPE _eItemType, int _iIndex)
	{
		if( (int)_eItemType < 0 && _eItemType == SHOP_ITEM_TYPE.ITEM_END )
		{
			return;
		}

		// When the index is missing, _tInfo keeps the value that was passed in.
		if (m_DicShopItemProto[(int)_eItemType].ContainsKey(_iIndex))
		{
			_tInfo = m_DicShopItemProto[(int)_eItemType][_iIndex];
		}
	}
	public int GetItemProtoCnt(SHOP_ITEM_TYPE _eItemType)
	{
		if ((int)_eItemType < 0 && _eItemType == SHOP_ITEM_TYPE.ITEM_END)
		{
			return 0;
		}

		return m_DicShopItemProto[(int)_eItemType].Count;
	}

	public int GetSelectIndex()
	{
		return m_iSelectIndex;
	}
	public void SetSelectIndex(int _iIndex)
	{
		m_iSelectIndex = _iIndex;
	}
	public void ChangeItem(SHOP_ITEM_TYPE _eItemType, int _iIndex)
	{
		// The lookup at Init can leave PlayerObj null, so it is repeated here.
		if (PlayerObj == null)
		{
			FindPlayerObj();
		}
		PlayerObj.ChangePlayerItem(_eItemType, _iIndex);
	}
	public void ChangePet(int _iIndex, int _iSlotNum)
	{
		if (TitanObj == null)
		{
			// The Titan component is looked up by object name on first use and cached afterwards.
			TitanObj = GameObject.Find("Titan").GetComponent<Titan>();
		}
		TitanObj.ChangeTitan(_iIndex);
	}
	public String TypeImgHeaderString(SHOP_ITEM_TYPE _eItemType)
	{
		String strType = string.Empty;
		// Gives the sprite name prefix for a category, or an empty string for any other value.
		switch (_eItemType)
		{
		case SHOP_ITEM_TYPE.ITEM_COSTUME:
			strType = "Player_";
			break;
		case SHOP_ITEM_TYPE.ITEM_WEAPON:
			strType = "Weapon_";
			break;
		case SHOP_ITEM_TYPE.ITEM_ACCESSORY:
			strType = "Accessory_";
			break;
		case SHOP_ITEM_TYPE.ITEM_TITAN:
			strType = "Titan_";
			break;
		}
		return strType;
	}
	public void InitMenu()
	{
		// Saves bought flags and equipped keys before dropping the panel registrations, which the
		// next menu setup must add again through AddShopObj.
		SaveShopData();

		m_DicShop.Clear();
		m_strCurrentShop = "Shop_Costume";
	}
}
