/*
 * Holds the 20 artifact prototypes and tracks which artifact numbers the player doesn't own yet,
 * and builds the upgrade-bar objects for artifacts. Init fills both the prototype dictionary and
 * the unowned list with the same numbers 0 to 19. CombineArtifact draws a random unowned number,
 * removes it from the list, registers a new level-1 Artifact with DataMgr and shows a pickup
 * popup. CreateUseArtifact rebuilds a bar for an artifact that is already owned and removes its
 * number from the unowned list, so the random draw can't give it again. Init must run before every
 * other method, since they all read the dictionary or the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArtifactMgr : SingletonMonoBehaviour<ArtifactMgr> {

    // 스킬을 증폭하는 아티팩트 번호 (GetArtifactKey)
    public enum ARTIFACT_TYPE
    {
        /// <summary>
        /// Each value is an artifact number registered in Init, so casting to int gives a valid
        /// m_DicArtifactProto key; for example, SWORD is 13.
        /// </summary>
        DRUID = 1,
        SWORD = 13,
        CUP = 14
    }

    /// <summary>
    /// Prototype data keyed by artifact number. Entries are only added, in Init, and are never
    /// changed afterwards.
    /// </summary>
    private Dictionary<int, ArtifactInfo> m_DicArtifactProto = new Dictionary<int,ArtifactInfo>();

    /// <summary>
    /// Artifact numbers still available to CombineArtifact. CombineArtifact removes the number it
    /// draws, and CreateUseArtifact removes numbers the player already owns.
    /// </summary>
    private List<int> m_ListNonUseArtifact = new List<int>();

    /// <summary>
    /// Calling Init a second time would throw, because Dictionary.Add rejects the artifact numbers
    /// already present as duplicate keys.
    /// </summary>
    public override void Init()
    {
        // 아티팩트가 뽑히지 않았을때 리스트에 카운트정보 넣기
        for (int i = 0; i < 20; i++)
        {
            // The range 0 to 19 matches the artifact numbers registered below, so every number
            // drawn from this list has a prototype.
            m_ListNonUseArtifact.Add(i);
        }


        // Arguments in order: number, name, story, effect text, base option value, increase value,
        // base tap damage, max level, tier, option type. For example, artifact 2 starts at -5,
        // changes by -5, has tap damage 55, max level 10 and tier 2.
        CreateArtifactInfo(0, "낡은 왕가의 동전", "왕가의 침실에 굴러다니던 동전. 오래되서 더럽다.", "몬스터 골드증가", 10, 10, 30, 15, 3, DataMgr.OPTION_TYPE.GOLD_INCREASE);
        CreateArtifactInfo(1, "광전사의 도끼", "광폭한 영웅이 사용하던 도끼", "버서커 스킬 공격력 증가", 10, 10, 50, 10, 3, DataMgr.OPTION_TYPE.SKILL_DAMAGE);
        CreateArtifactInfo(2, "기사단의 방패", "왕실 기사단의 유물. 별로 멋이 없다.", "버서커 스킬 쿨타임 감소", -5, -5, 55, 10, 2, DataMgr.OPTION_TYPE.SKILL_COOLTIME);
        CreateArtifactInfo(3, "부유의 조각상", "중고나라에서 팔듯한 조각상", "모든 골드 상승", 15, 15, 30, 20, 4, DataMgr.OPTION_TYPE.GOLD_INCREASE);
        CreateArtifactInfo(4, "축복받은 매의 눈", "5.0의 시력을 갖고 있다.", "보물상자 등장 확률", 5, 15, 40, 10, 5, DataMgr.OPTION_TYPE.SINGLE_OPTION);
        CreateArtifactInfo(5, "안티 에이징 스톤", "가지고 있으면 피부가 젋어진다.", "보스 체력 감소 증가", -2, -2, 30, 10, 2, DataMgr.OPTION_TYPE.SINGLE_OPTION);
        CreateArtifactInfo(6, "티르빙", "주인을 파멸 시키는 마검. 밤길 조심해라.", "크리티컬 확률증가", 2, 2, 35, 15, 4, DataMgr.OPTION_TYPE.CARITICAL_PROBABILITY);
        CreateArtifactInfo(7, "죽은 친구의 목걸이", "죽은 친구의 힘을 가져다 쓸수 있는 목걸이.", "탭 데미지 증가(서번트 DPS 비례)", 2, 2, 55, 20, 3, DataMgr.OPTION_TYPE.TAP_DPS);
        CreateArtifactInfo(8, "어쎄신의 기운", "간지나는 손목 방어구. 유명 메이커 제품이다.", "워커송 쿨타임감소", -5, -5, 81, 10, 3, DataMgr.OPTION_TYPE.SKILL_COOLTIME);
        CreateArtifactInfo(9, "마왕의 주사위", "보드 게임에 사용하기 좋다.", "보스전 골드증가", 50, 50, 62, 20, 2, DataMgr.OPTION_TYPE.SINGLE_OPTION);
        CreateArtifactInfo(10, "몰락한 제국의 왕관", "디자인이 형편 없다.", "성배 쿨타임감소", -5, -5, 72, 10, 4, DataMgr.OPTION_TYPE.SKILL_COOLTIME);
        CreateArtifactInfo(11, "오리 장난감", "눌러도 소리가 나진 않는다.", "무한의 삽 지속시간 증가(초단위)", 2, 3, 42, 10, 3, DataMgr.OPTION_TYPE.SKILL_DAMAGE);
        CreateArtifactInfo(12, "칠레산 와인", "허세용 와인. 여자 꼬실때나 쓰자.", "무한의 삽 쿨타임 감소", -5, -5, 72, 10, 4, DataMgr.OPTION_TYPE.SKILL_COOLTIME);
        CreateArtifactInfo(13, "아그니의 실수", "잘못 만들어 검에 붙은 불이 꺼지질 않는다.", "강타스킬 공격력", 10, 10, 69, 20, 3, DataMgr.OPTION_TYPE.SKILL_DAMAGE);
        CreateArtifactInfo(14, "시든 해바라기", "바라보면 중2병에 걸리게 되는 해바라기.", "성배 골드증가", 10, 10, 77, 20, 2, DataMgr.OPTION_TYPE.SKILL_DAMAGE);
        CreateArtifactInfo(15, "호수 요정의 물약", "타우린 함량이 매우 높다.", "강타스킬 쿨감소", -5, -5, 67, 10, 3, DataMgr.OPTION_TYPE.SKILL_COOLTIME);
        CreateArtifactInfo(16, "댄디 슈즈", "12번가에서 팔고 있다.", "크리증가스킬 쿨감소", -5, -5, 72, 10, 4, DataMgr.OPTION_TYPE.SKILL_COOLTIME);
        CreateArtifactInfo(17, "세월의 조각", "정신과 시간의 방을 만들때 쓰였다는 조각", "보스전 시간", 10, 10, 43, 20, 2, DataMgr.OPTION_TYPE.BOSS_TIME);
        CreateArtifactInfo(18, "여자친구 사준 목걸이", "아직 할부가 안끝났다.", "DPS증가", 5, 5, 22, 10, 4, DataMgr.OPTION_TYPE.ALLDAMAGE_INCREASE);
        CreateArtifactInfo(19, "백부장의 망토", "흰색이라 때가 잘 탄다.", "워커송 효과", 10, 10, 82, 15, 3, DataMgr.OPTION_TYPE.SKILL_DAMAGE);
    }

    /// <summary>
    /// Fills the two ref strings with the names of the cooldown artifact and the amplifying
    /// artifact for index 0 to 5. For example, index 0 gives artifact 15 and SWORD (13). A key that
    /// isn't found, or an index outside 0 to 5, leaves the caller's strings unchanged.
    /// </summary>
    public void GetArtifactKey(int _iIndex, ref string _strCoolTime, ref string _strAmplification)
    {
        switch(_iIndex)
        {
            case 0:
                if(m_DicArtifactProto.ContainsKey(15))
                {
                    _strCoolTime = m_DicArtifactProto[15].m_strName;
                }

                if(m_DicArtifactProto.ContainsKey((int)ARTIFACT_TYPE.SWORD))
                {
                    _strAmplification = m_DicArtifactProto[(int)ARTIFACT_TYPE.SWORD].m_strName;
                }
                break;
            case 1:
                if (m_DicArtifactProto.ContainsKey(12))
                {
                    _strCoolTime = m_DicArtifactProto[12].m_strName;
                }

                if (m_DicArtifactProto.ContainsKey(11))
                {
                    _strAmplification = m_DicArtifactProto[11].m_strName;
                }
                break;
            case 2:
                if (m_DicArtifactProto.ContainsKey(16))
                {
                    _strCoolTime = m_DicArtifactProto[16].m_strName;
                }

                // Index 2 has no amplifying artifact, so the fixed text "None" is written whether
                // or not any artifact is loaded.
                _strAmplification = "None";
                break;
            case 3:
                if (m_DicArtifactProto.ContainsKey(8))
                {
                    _strCoolTime = m_DicArtifactProto[8].m_strName;
                }

                if (m_DicArtifactProto.ContainsKey(19))
                {
                    _strAmplification = m_DicArtifactProto[19].m_strName;
                }
                break;
            case 4:
                if (m_DicArtifactProto.ContainsKey(2))
                {
                    _strCoolTime = m_DicArtifactProto[2].m_strName;
                }

                if (m_DicArtifactProto.ContainsKey((int)ARTIFACT_TYPE.DRUID))
                {
                    _strAmplification = m_DicArtifactProto[(int)ARTIFACT_TYPE.DRUID].m_strName;
                }
                break;
            case 5:
                if (m_DicArtifactProto.ContainsKey(10))
                {
                    _strCoolTime = m_DicArtifactProto[10].m_strName;
                }

                if (m_DicArtifactProto.ContainsKey((int)ARTIFACT_TYPE.CUP))
                {
                    _strAmplification = m_DicArtifactProto[(int)ARTIFACT_TYPE.CUP].m_strName;
                }
                break;
        }
    }

    /// <summary>
    /// Copies the arguments into a new ArtifactInfo and stores it under its number. The number
    /// passed in must be unique.
    /// </summary>
    private void CreateArtifactInfo(int _iArtifactNumber, string _strName, string _strStory, string _strDescription, int _iBaseOptionValue, int _iIncreaseValue, int _iBaseTapDamage, int _iMaxLevel, int _iTier, DataMgr.OPTION_TYPE _eType)
    {
        ArtifactInfo tempInfo = new ArtifactInfo();

        tempInfo.m_strName = _strName;
        tempInfo.m_iArtifactNumber = _iArtifactNumber;
        tempInfo.m_strDescription = _strDescription;
        tempInfo.m_strStory = _strStory;
        tempInfo.m_iBaseOptionValue = _iBaseOptionValue;
        tempInfo.m_iIncreaseValue = _iIncreaseValue;
        tempInfo.m_iBaseTapDamage = _iBaseTapDamage;
        tempInfo.m_iMaxLevel = _iMaxLevel;
        tempInfo.m_iTier = _iTier;
        tempInfo.m_eOptionType = _eType;

        // 아티팩트 정보
        m_DicArtifactProto.Add(_iArtifactNumber, tempInfo);
    }

    // 아티팩트 정보 가져가기
    public ArtifactInfo GetArtifactProtoInfo(int _iIndex)
    {
        // The indexer throws KeyNotFoundException for a number that isn't registered, which after
        // Init means anything outside 0 to 19.
        return m_DicArtifactProto[_iIndex];
    }

    // 아티팩트 카운트 정보가져가기
    public int TotalArtifactCnt()
    {
        // After Init this is 20.
        return m_DicArtifactProto.Count;
    }

    // 아티팩트 합성
    public GameObject CombineArtifact()
    {
        // 모든 아티팩트를 보유하였을 경우 그대로 리턴
        if(m_ListNonUseArtifact.Count == 0)
        {
            // Callers must handle null here, since every artifact number has already been drawn or
            // restored.
            return null;
        }

        // 보유하지 않은 아티팩트를 랜덤으로 뽑아줌
        int iSelectedArtifact = UnityEngine.Random.Range(0, m_ListNonUseArtifact.Count);
        
        // 아티팩트의 리스트와 일치하는지 확인을 위한 인덱스 로직
        int iArtifactIndex = m_ListNonUseArtifact[iSelectedArtifact];

        // 보유하지 않은 아티팩트 목록에서 삭제
        m_ListNonUseArtifact.RemoveAt(iSelectedArtifact);

        // By this point the drawn number has been removed. With a list of [4, 9, 17] and
        // Random.Range returning 1, artifact 9 is used and [4, 17] remains.
        GameObject artifactUpGrade = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("UpGradeBar_Artifact")) as GameObject;

        // The prefab must contain a child named UpGradeButton; otherwise FindChild returns null
        // and .gameObject throws.
        GameObject tempButtonObj = artifactUpGrade.transform.FindChild("UpGradeButton").gameObject;

        // 아티팩트 정보 생성
        Artifact tempArtifact = new Artifact();

        // A new artifact starts at level 1 with its prototype's base option value and base tap
        // damage.
        tempArtifact.m_tInfo = m_DicArtifactProto[iArtifactIndex];
        tempArtifact.m_iArtifactLevel = 1;
        tempArtifact.m_iCurrntValue = tempArtifact.m_tInfo.m_iBaseOptionValue;
        tempArtifact.m_iCurrentTapDamage = tempArtifact.m_tInfo.m_iBaseTapDamage;

        // The component is added by type name and then fetched by type so that Info can be
        // assigned.
        tempButtonObj.AddComponent("ArtifactUpGrade");
        tempButtonObj.GetComponent<ArtifactUpGrade>().Info = tempArtifact;

        // 보유 아티팩트 목록에 추가
        SingletonMonoBehaviour<DataMgr>.Instance.AddAtifact(tempArtifact);

        // 타이머 추가
        GameObject tempTimeCntObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("GetArtifact")) as GameObject;
        // Throws if there is no active object named PopupWindow in the scene.
        GameObject canvas = GameObject.Find("PopupWindow").gameObject;

        // The pickup popup is given an EndTime of 5 and shows the sprite named after the drawn
        // artifact number.
        tempTimeCntObj.GetComponent<TimeCntDelete>().EndTime = 5f;
        tempTimeCntObj.transform.FindChild("ArtifactImg").GetComponent<UISprite>().spriteName = "Artifact_Potrati_" + iArtifactIndex.ToString();
        // Assigning the parent keeps the world transform, so the local position and scale are
        // reset afterwards to place the popup at the canvas origin at unit scale.
        tempTimeCntObj.transform.parent = canvas.transform;

        tempTimeCntObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        tempTimeCntObj.transform.localScale = new Vector3(1f, 1f, 1f);

        // The bar is not parented here, so the caller has to place it in its UI.
        return artifactUpGrade;
    }

    // 보유 아티팩트를 생성
    public GameObject CreateUseArtifact(Artifact _tArtifact)
    {
        // 보유하고 있는 아티팩트 삭제
        m_ListNonUseArtifact.Remove(_tArtifact.m_tInfo.m_iArtifactNumber);

        // 게임오브젝트 생성
        GameObject artifactUpGrade = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("UpGradeBar_Artifact")) as GameObject;

        // Used for artifacts that are already owned. Its number was removed from the unowned list
        // just above, and List.Remove simply returns false when the number is already absent.
        GameObject tempButtonObj = artifactUpGrade.transform.FindChild("UpGradeButton").gameObject;

        // 저장에 사용하였던 아티팩트 값을 넘겨주어야함 + 값을 현재 레벨에 따라서 다시 셋팅
        Artifact tempArtifact = _tArtifact;

        // Only tap damage is recomputed from the level; the option value is kept as passed in. For
        // example, artifact 7 (base 55) at level 3 gets 165.
        tempArtifact.m_iCurrentTapDamage = tempArtifact.m_tInfo.m_iBaseTapDamage * _tArtifact.m_iArtifactLevel;

        tempButtonObj.AddComponent("ArtifactUpGrade");
        tempButtonObj.GetComponent<ArtifactUpGrade>().Info = tempArtifact;

        // As in CombineArtifact, the caller must parent the returned bar.
        return artifactUpGrade;
    }
}
