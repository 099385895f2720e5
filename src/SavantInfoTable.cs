/*
 * Builds the fixed catalog of savants in Init: 26 prototypes keyed 0 to 25, each with a name,
 * description, base position, base cost and attack delay, plus a seven-entry skill table per key
 * that pairs a SAVANT_SKILLTYPE with an integer value. Both dictionaries stay empty until Init
 * runs, and the getters index them directly, so a lookup before Init, or with a key outside 0 to
 * 25, throws KeyNotFoundException. Init fills them with Dictionary.Add, so calling it a second
 * time throws ArgumentException on the first duplicate key.
 */
using UnityEngine;
using System.Collections.Generic;

public class SavantInfoTable : SingletonMonoBehaviour<SavantInfoTable> {
	
	/// <summary>
	/// Keyed by savant index; TotalSavantProtoCnt counts this dictionary, so it equals the number
	/// of Add calls in Init, which is 26.
	/// </summary>
	Dictionary<int, SavantInfo> m_DicSavantProto = new Dictionary<int, SavantInfo>();	
	/// <summary>
	/// Uses the same keys as the prototype dictionary, each mapped to a seven-element skill array;
	/// the two dictionaries are filled separately, so a new savant needs an entry in both.
	/// </summary>
	Dictionary<int, SavantSkillInfo[]> m_DicSavantSkillInfoProto = new Dictionary<int, SavantSkillInfo[]>();

	public SavantInfoTable() { }

	public override void Init()
	{
		// Base y for the first row. Its x values are mirrored pairs stepping 19 units outward
		// (±28, ±47, ±66 up to ±142), then ±160, which is 18 units beyond that.
		float fFloorYSize = 63f;
		// Base costs climb from 50 to about 2.2e60. Values such as 2.046e19 exceed the range of
		// long, and 7.50248e50 exceeds the range of float, so the cost has to be passed as a
		// double.
		m_DicSavantProto.Add(0 ,CreateSavantInfo("고시생 김창식", "공무원이 되고 싶으나 매번 탈락한다.",				new Vector3( 28f,fFloorYSize, 0f), 50.0 , 1f));
		m_DicSavantProto.Add(1 ,CreateSavantInfo("명동성당 신보살", "실제로 힐은 못한다.",						new Vector3(-28f,fFloorYSize, 0f), 250.0 , 1.2f));
		// The last argument is the attack delay; across the table it runs from 1 (keys 0 and 18)
		// to 4.3 (keys 5 and 16), with no link to cost order.
		m_DicSavantProto.Add(2 ,CreateSavantInfo("아쳐 수전증", "알콜 중독으로 수전증이 심각하다.",				new Vector3(-47f,fFloorYSize, 0f), 1260.0 , 2.1f));
		m_DicSavantProto.Add(3 ,CreateSavantInfo("MC 모짜르트", "털ㄴ업!",								new Vector3( 47f,fFloorYSize, 0f), 6800.0 , 1.4f));
		m_DicSavantProto.Add(4 ,CreateSavantInfo("일본유학파 촤차", "아역 배우로 많은 인기를 얻었다.",			new Vector3(-66f,fFloorYSize, 0f), 72300.0 , 3.1f));
		m_DicSavantProto.Add(5 ,CreateSavantInfo("미이라 세모네", "유명한 피라미드 건축가. 이..모텝...",		new Vector3( 66f,fFloorYSize, 0f), 195000.0 , 4.3f));
		m_DicSavantProto.Add(6 ,CreateSavantInfo("의리의 사나이 박통수", "노란 쫄쫄이가 부담스럽다.",			new Vector3(-85f,fFloorYSize, 0f), 1.24e6 , 2.8f));
		m_DicSavantProto.Add(7 ,CreateSavantInfo("농구꿈나무 강속구", "왼손을 잘 못써서 거두기만 한다.",			new Vector3( 85f,fFloorYSize, 0f), 8.75e6 , 1.2f));
		m_DicSavantProto.Add(8 ,CreateSavantInfo("축구왕 황금손", "사실 호날두가 더 부럽다.",						new Vector3(-104f,fFloorYSize, 0f), 9.88e7 , 2.3f));
		m_DicSavantProto.Add(9 ,CreateSavantInfo("여고생 김세라", "아저씨들에게 인기가 많다.",					new Vector3(104f,fFloorYSize, 0f), 2.19e9 , 4.1f));
		m_DicSavantProto.Add(10,CreateSavantInfo("기름부자 카놀라", "마당에서 기름터진 졸부",					new Vector3(-123f,fFloorYSize, 0f), 1.219e10 , 1.9f));
		m_DicSavantProto.Add(11,CreateSavantInfo("강남 말타는 오빠", "그냥 사랑합니다 형님!",						new Vector3(123f,fFloorYSize, 0f), 1.4594e11 , 2.7f));
		m_DicSavantProto.Add(12,CreateSavantInfo("해적 검은야크", "배멀미가 심해서 큰일이다.",					new Vector3(142f,fFloorYSize, 0f), 7.7619e12 , 3.3f));
		m_DicSavantProto.Add(13,CreateSavantInfo("튜토리얼 허수아비", "사실은 잘 싸울지도 모른다!",				new Vector3(-142f,fFloorYSize, 0f), 9.19e13 , 1.2f));
		m_DicSavantProto.Add(14,CreateSavantInfo("금연중인 마법사 삼만갑", "이제껏 핀 담배가 삼만갑정도라고...",	new Vector3(-160f,fFloorYSize, 0f), 2.417e14 , 1.1f));
		// Key 15 closes the first row; keys 0 to 15 are 16 savants in eight mirrored pairs.
		m_DicSavantProto.Add(15,CreateSavantInfo("액션히어로 1호 이폭행", "변신할때 맞으면 답이 없다.",			new Vector3(160f,fFloorYSize, 0f), 2.702e16 , 3.3f));

		// The second row sits 61 units above the first (124 against 63), and its x pairs step 22
		// units inward from ±160 to ±116.
		float fFloorYSize2 = 124f;
		m_DicSavantProto.Add(16,CreateSavantInfo("음란마귀 리리스", "주 감귤아가씨 선발대회 출신",				new Vector3(-160f,fFloorYSize2, 0f), 8.604e17 , 4.3f));
		m_DicSavantProto.Add(17,CreateSavantInfo("술마신 정부장", "집에 잘 안들어가신다.",						new Vector3(160f,fFloorYSize2, 0f), 2.046e19 , 2.15f));
		// Only this entry adds 3 to its row height, so it sits at y = 127 rather than 124.
		m_DicSavantProto.Add(18,CreateSavantInfo("외국인 노동자", "SWAG! 가 살아있는 친구.",					new Vector3(138f,fFloorYSize2 + 3, 0f), 4.14e21 , 1f));
		m_DicSavantProto.Add(19,CreateSavantInfo("밀리터리 덕후 심밀덕", "방독면 끼면 생각보다 숨쉬기 힘들다.",	new Vector3(-138f,fFloorYSize2, 0f), 3.6754e23 , 2.8f));
		m_DicSavantProto.Add(20,CreateSavantInfo("원탁의 기사 란슬롯", "아론다이트의 소유자. 칼이 더 유명하다.",new Vector3(116f,fFloorYSize2, 0f), 8.774e25 , 2.22f));
		m_DicSavantProto.Add(21,CreateSavantInfo("코스프레 매니아 골빈", "요새 살이 좀 쪘다.",					new Vector3(-116f,fFloorYSize2, 0f), 1.0042e29 , 1.2f));		

		// Third row at y = 180. Keys 22 and 25 subtract 3 and sit at 177, while keys 23 and 24 use
		// 180 as given.
		float fFloorYSize3 = 180f;
		m_DicSavantProto.Add(22,CreateSavantInfo("삼장법사 제자 싸우장", "마음을 비우고 파도 삽질은 힘들다.",		new Vector3(160f,fFloorYSize3 - 3f, 0f), 2.2367e34 , 3.8f));
		m_DicSavantProto.Add(23,CreateSavantInfo("민속주점 사장 왕언니", "화장 지우면 10년 단골도 못 알아본다.",	new Vector3(-160f,fFloorYSize3, 0f), 1.0167e41 , 2.2f));
		m_DicSavantProto.Add(24,CreateSavantInfo("추장의 아들 곧추장", "아버지를 이어 곧. 추장이 된다.",			new Vector3(136f,fFloorYSize3, 0f), 7.50248e50, 4.1f));
		m_DicSavantProto.Add(25,CreateSavantInfo("닥터 파우스트", "헬리코박터 균을 연구중이다.",					new Vector3(-136f,fFloorYSize3 - 3f, 0f), 2.2467e60 , 3.5f));

		// Each call pairs the type array and the value array by position, so index i of one goes
		// with index i of the other. In the table for key 0, slot 2 is TOTAL_DPS with 5 and slot 5
		// is SAVANT_DPS with 1000. Every table built in this method has SAVANT_DPS as its seventh
		// entry.
		CreateSavantSkillInfo(0 ,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.TOTAL_DPS, 
			SAVANT_SKILLTYPE.TAP_DAMAGE, SAVANT_SKILLTYPE.TOTAL_DPS,SAVANT_SKILLTYPE.SAVANT_DPS,SAVANT_SKILLTYPE.SAVANT_DPS },

			new int[] {100,100,5,5,15,1000,200});

		CreateSavantSkillInfo(1,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.CARITICAL_PROBABILITY, SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.SAVANT_DPS,
			SAVANT_SKILLTYPE.TAP_DPS, SAVANT_SKILLTYPE.GOLD_INCREASE,SAVANT_SKILLTYPE.TOTAL_DPS,SAVANT_SKILLTYPE.SAVANT_DPS },

			new int[] {1,50,400,2,10,15,200});

		CreateSavantSkillInfo(2,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.GOLD_INCREASE, SAVANT_SKILLTYPE.TOTAL_DPS,
			SAVANT_SKILLTYPE.CHEST_GOLD, SAVANT_SKILLTYPE.TAP_DPS,SAVANT_SKILLTYPE.CARITICAL_PROBABILITY,SAVANT_SKILLTYPE.SAVANT_DPS },

			new int[] {100,10,5,15,4,1,200});

		CreateSavantSkillInfo(3,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.CRITICAL_DAMAGE,
			SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.TOTAL_DPS,SAVANT_SKILLTYPE.TOTAL_DPS,SAVANT_SKILLTYPE.SAVANT_DPS },

			new int[] {100,400,4,500,15,15,200});

		CreateSavantSkillInfo(4,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.GOLD_INCREASE, SAVANT_SKILLTYPE.TAP_DPS,
			SAVANT_SKILLTYPE.GOLD_INCREASE, SAVANT_SKILLTYPE.CHEST_GOLD,SAVANT_SKILLTYPE.TAP_DAMAGE,SAVANT_SKILLTYPE.SAVANT_DPS },

			new int[] {200,10,4,15,20,5,200});

		CreateSavantSkillInfo(5,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.TOTAL_DPS, SAVANT_SKILLTYPE.SAVANT_DPS,
			SAVANT_SKILLTYPE.TOTAL_DPS, SAVANT_SKILLTYPE.CRITICAL_DAMAGE,SAVANT_SKILLTYPE.CARITICAL_PROBABILITY,SAVANT_SKILLTYPE.SAVANT_DPS },

			new int[] {150,10,600,15,5,2,200});

		CreateSavantSkillInfo(6,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.BOSS_DPS, SAVANT_SKILLTYPE.CHEST_GOLD,
			SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.TAP_DAMAGE,SAVANT_SKILLTYPE.BOSS_DPS,SAVANT_SKILLTYPE.SAVANT_DPS },

			new int[] {200,5,20,600,5,5,200});

		CreateSavantSkillInfo(7,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.TOTAL_DPS, SAVANT_SKILLTYPE.GOLD_INCREASE,
			SAVANT_SKILLTYPE.TAP_DPS, SAVANT_SKILLTYPE.CHEST_GOLD,SAVANT_SKILLTYPE.SAVANT_DPS,SAVANT_SKILLTYPE.SAVANT_DPS },

			new int[] {200,5,15,4,20,1600,200});

		CreateSavantSkillInfo(8,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.BOSS_DPS, SAVANT_SKILLTYPE.TOTAL_DPS,
			SAVANT_SKILLTYPE.CRITICAL_DAMAGE, SAVANT_SKILLTYPE.SAVANT_DPS,SAVANT_SKILLTYPE.TOTAL_DPS,SAVANT_SKILLTYPE.SAVANT_DPS },
			
			new int[] {150,5,30,5,4000,25,200});

		CreateSavantSkillInfo(9,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.CHEST_GOLD, SAVANT_SKILLTYPE.CARITICAL_PROBABILITY,
			SAVANT_SKILLTYPE.BOSS_DPS, SAVANT_SKILLTYPE.GOLD_INCREASE,SAVANT_SKILLTYPE.CHEST_GOLD,SAVANT_SKILLTYPE.SAVANT_DPS},

			new int[] {150,25,1,5,15,20,200});

		CreateSavantSkillInfo(10,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.GOLD_INCREASE, SAVANT_SKILLTYPE.CARITICAL_PROBABILITY,
			SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.TAP_DAMAGE,SAVANT_SKILLTYPE.TAP_DPS,SAVANT_SKILLTYPE.SAVANT_DPS },

			new int[] {200,15,1,750,5,4,200});

		CreateSavantSkillInfo(11,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.TAP_DPS, SAVANT_SKILLTYPE.TAP_DAMAGE,
			SAVANT_SKILLTYPE.TOTAL_DPS, SAVANT_SKILLTYPE.BOSS_DPS,SAVANT_SKILLTYPE.CRITICAL_DAMAGE,SAVANT_SKILLTYPE.SAVANT_DPS },

			new int[] {250,4,10,10,5,5,200});

		CreateSavantSkillInfo(12,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.CARITICAL_PROBABILITY, SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.CRITICAL_DAMAGE,
			SAVANT_SKILLTYPE.TOTAL_DPS, SAVANT_SKILLTYPE.TOTAL_DPS,SAVANT_SKILLTYPE.TAP_DAMAGE,SAVANT_SKILLTYPE.SAVANT_DPS },

			new int[] {1,800,5,20,25,5,200});

		CreateSavantSkillInfo(13,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.CRITICAL_DAMAGE,
			SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.GOLD_INCREASE,SAVANT_SKILLTYPE.TAP_DPS,SAVANT_SKILLTYPE.SAVANT_DPS },

			new int[] {200,300,10,400,10,4,200});

		CreateSavantSkillInfo(14,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.TOTAL_DPS, SAVANT_SKILLTYPE.CHEST_GOLD,
			SAVANT_SKILLTYPE.CRITICAL_DAMAGE, SAVANT_SKILLTYPE.CARITICAL_PROBABILITY,SAVANT_SKILLTYPE.BOSS_DPS,SAVANT_SKILLTYPE.SAVANT_DPS },
		
			new int[] {300,40,20,10,4,5,200});

		CreateSavantSkillInfo(15,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.GOLD_INCREASE, SAVANT_SKILLTYPE.TOTAL_DPS,
			SAVANT_SKILLTYPE.BOSS_DPS, SAVANT_SKILLTYPE.BOSS_DPS,SAVANT_SKILLTYPE.CHEST_GOLD,SAVANT_SKILLTYPE.SAVANT_DPS },

			new int[] {350,20,15,5,7,25,200});

		CreateSavantSkillInfo(16,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.GOLD_INCREASE, SAVANT_SKILLTYPE.CRITICAL_DAMAGE,
			SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.TAP_DAMAGE,SAVANT_SKILLTYPE.GOLD_INCREASE,SAVANT_SKILLTYPE.SAVANT_DPS },

			new int[] {150,10,10,900,10,10,200});

		CreateSavantSkillInfo(17,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.TAP_DAMAGE, SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.TOTAL_DPS,
			SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.TAP_DAMAGE,SAVANT_SKILLTYPE.TAP_DPS,SAVANT_SKILLTYPE.SAVANT_DPS },
		
			new int[] {10,200,10,1500,20,4,200});

		// Keys 0 through 17 all use 200 as the seventh value; from this table on it varies, from
		// 400 up to 4500 for key 24.
		CreateSavantSkillInfo(18,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.TOTAL_DPS, SAVANT_SKILLTYPE.TAP_DPS, SAVANT_SKILLTYPE.SAVANT_DPS,
			SAVANT_SKILLTYPE.CRITICAL_DAMAGE, SAVANT_SKILLTYPE.GOLD_INCREASE,SAVANT_SKILLTYPE.CARITICAL_PROBABILITY,SAVANT_SKILLTYPE.SAVANT_DPS },

			new int[] {10,4,900,5,10,1,500});

		CreateSavantSkillInfo(19,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.TAP_DAMAGE, SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.TAP_DPS,
			SAVANT_SKILLTYPE.TAP_DAMAGE, SAVANT_SKILLTYPE.GOLD_INCREASE,SAVANT_SKILLTYPE.SAVANT_DPS,SAVANT_SKILLTYPE.SAVANT_DPS },
		
			new int[] {5,300,2,10,20,1000,400});

		CreateSavantSkillInfo(20,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.CHEST_GOLD, SAVANT_SKILLTYPE.TAP_DAMAGE,
			SAVANT_SKILLTYPE.TOTAL_DPS, SAVANT_SKILLTYPE.CRITICAL_DAMAGE,SAVANT_SKILLTYPE.BOSS_DPS,SAVANT_SKILLTYPE.SAVANT_DPS },
		
			new int[] {300,15,10,10,10,5,800});

		CreateSavantSkillInfo(21,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.GOLD_INCREASE, SAVANT_SKILLTYPE.TAP_DAMAGE, SAVANT_SKILLTYPE.CRITICAL_DAMAGE,
			SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.CARITICAL_PROBABILITY,SAVANT_SKILLTYPE.SAVANT_DPS,SAVANT_SKILLTYPE.SAVANT_DPS },
		
			new int[] {10,15,7,1500,1,2000,600});

		CreateSavantSkillInfo(22,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.BOSS_DPS, SAVANT_SKILLTYPE.TOTAL_DPS,
			SAVANT_SKILLTYPE.GOLD_INCREASE, SAVANT_SKILLTYPE.TAP_DPS,SAVANT_SKILLTYPE.SAVANT_DPS,SAVANT_SKILLTYPE.SAVANT_DPS },
		
			new int[] {200,7,5,10,5,1500,1000});


		// This is the only table in Init that uses CHEST_INCREASE.
		CreateSavantSkillInfo(23,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.TAP_DPS, SAVANT_SKILLTYPE.TOTAL_DPS,
			SAVANT_SKILLTYPE.CHEST_INCREASE, SAVANT_SKILLTYPE.CRITICAL_DAMAGE,SAVANT_SKILLTYPE.SAVANT_DPS,SAVANT_SKILLTYPE.SAVANT_DPS },
		
			new int[] {350,4,15,25,5,500,500});


		CreateSavantSkillInfo(24,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.CRITICAL_DAMAGE, SAVANT_SKILLTYPE.CRITICAL_DAMAGE,
			SAVANT_SKILLTYPE.GOLD_INCREASE, SAVANT_SKILLTYPE.TAP_DAMAGE,SAVANT_SKILLTYPE.CARITICAL_PROBABILITY,SAVANT_SKILLTYPE.SAVANT_DPS },

			new int[] {250,5,10,20,10,1,4500});

		CreateSavantSkillInfo(25,new SAVANT_SKILLTYPE[] { SAVANT_SKILLTYPE.CARITICAL_PROBABILITY, SAVANT_SKILLTYPE.GOLD_INCREASE, SAVANT_SKILLTYPE.TOTAL_DPS,
			SAVANT_SKILLTYPE.SAVANT_DPS, SAVANT_SKILLTYPE.TOTAL_DPS,SAVANT_SKILLTYPE.SAVANT_DPS,SAVANT_SKILLTYPE.SAVANT_DPS },

			new int[] {1,20,20,600,25,1500,1000});


	}

	/// <summary>
	/// Copies the first seven type/value pairs into a new array and stores it under the savant
	/// index. Both input arrays need at least seven elements, or the loop throws
	/// IndexOutOfRangeException, and any elements beyond seven are ignored. Add throws
	/// ArgumentException if the index already has a table.
	/// </summary>
	private void CreateSavantSkillInfo(int _iSavantIndex, SAVANT_SKILLTYPE[] _eType, int[] _iValue)
	{
		SavantSkillInfo[] pSkillInfo = new SavantSkillInfo[7];

		for(int i =0; i < 7; ++i)
		{
			// Array slots are written in place without constructing each element, which works only
			// while SavantSkillInfo is a value type; if it were a reference type, each slot would
			// start null and this line would throw.
			pSkillInfo[i].m_eType = _eType[i];
			pSkillInfo[i].m_iOptionValue = _iValue[i];			
		}

		m_DicSavantSkillInfoProto.Add(_iSavantIndex, pSkillInfo);


	}

	/// <summary>
	/// Only copies its arguments into a new SavantInfo and registers nothing; the Add call in Init
	/// is what makes the entry reachable.
	/// </summary>
	SavantInfo CreateSavantInfo(string _strName, string _strDescription, Vector3 _vPos, double _dBaseCost, float _fAttDelay)
	{
		SavantInfo newSavant = new SavantInfo();
		newSavant.m_strName = _strName;
		newSavant.m_strDescription = _strDescription;
		newSavant.m_vBasePos = _vPos;
		newSavant.m_dBaseCost = _dBaseCost;
		newSavant.m_fAttDelay = _fAttDelay;
	
		return newSavant;
	}

	public SavantInfo GetSavantProtoInfo(int _iIndex)
	{
		// Because the keys run contiguously from 0, the valid indices are 0 through
		// TotalSavantProtoCnt() - 1, and anything else throws KeyNotFoundException.
		return m_DicSavantProto[_iIndex];
	}

	public int TotalSavantProtoCnt()
	{	
		// Returns 26 once Init has run and 0 before it.
		return m_DicSavantProto.Count;
	}
	
	public SavantSkillInfo[] GetSavantSkillInfo(int _iKey)
	{
		// Keys match the prototype indices, and the returned array has exactly seven entries in
		// the order they are listed in Init.
		return m_DicSavantSkillInfoProto[_iKey];
	}
}
