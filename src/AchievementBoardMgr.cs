/*
 * Tracks fourteen achievements and the counters that unlock them, and saves both to a binary file
 * under the app's persistent data path. Init builds the fixed list through Creater and then
 * overlays any saved counters and flags. The Add methods raise counters and set the matching
 * entries' Clear flag once a threshold is reached, while Update polls DataMgr each frame for the
 * grade and artifact ones. Any new clear raises a shared flag that Update turns into one
 * "NewLabel" instance, and RewardDia pays an entry's diamonds at most once.
 */
using UnityEngine;

public class AchievementBoardMgr : SingletonMonoBehaviour<AchievementBoardMgr>
{
    /// <summary>
    /// Number of entries read and written per save; both loops index the list from 0 up to this
    /// value, so it has to equal the number of entries Creater adds.
    /// </summary>
    private static readonly int m_AchievementCnt = 14;

    public override void Init()
    {
        // Repeated calls return here, so the list is built and loaded only once; without this
        // guard a second call would append another fourteen entries.
        if (m_bInit == true)
        {
            return;
        }
        m_bInit = true;
        LoadAchievementFile();
    }

    /// <summary>
    /// The order of these calls fixes each entry's list position, and the third constructor
    /// argument repeats that position. The Add methods, Update and the save loop all address
    /// entries by that position, so reordering here changes which threshold clears which entry.
    /// </summary>
    void Creater()
    {
        // Touch Achievement
        m_listAchievement.Add(new AchievementInfo("이제 겨우 1000번? ㅋ", "터치 공격 횟수 1000번", 0, 15, false, false));
        m_listAchievement.Add(new AchievementInfo("삽질 좀 할줄아는 남자", "터치 공격 횟수 100000번", 1, 30, false, false));
        m_listAchievement.Add(new AchievementInfo("당신은 인간 포크레인!", "터치 공격 횟수 10000000번", 2, 60, false, false));
        m_listAchievement.Add(new AchievementInfo("이쯤되면 잉여...", "터치 공격 횟수 1000000000번", 3, 60, false, false));

        // Play Achievement
        m_listAchievement.Add(new AchievementInfo("풋내기 모험가", "스테이지 100층 도달", 4, 20, false, false));
        m_listAchievement.Add(new AchievementInfo("숙련된 모험가", "스테이지 1000층 도달", 5, 100, false, false));
        m_listAchievement.Add(new AchievementInfo("나는 누구인가..", "스테이지 2000층 도달", 6, 500, false, false));

        // Reincarnation Achievement
        m_listAchievement.Add(new AchievementInfo("여긴 어디? 난 누구?", "첫 환생축하", 7, 50, false, false));
        m_listAchievement.Add(new AchievementInfo("영원히 산다.", "환생 횟수 10회", 8, 100, false, false));

        // Artifact Achievement
        m_listAchievement.Add(new AchievementInfo("신입 넝마주이", "유물 재료 획득 100개", 9, 30, false, false));
        m_listAchievement.Add(new AchievementInfo("프로 넝마주이", "유물 재료 획득 1000개", 10, 50, false, false));
        m_listAchievement.Add(new AchievementInfo("이제 삽질 할만 하지?", "유물 10개", 11, 50, false, false));

        // LuckyBox Achievement
        m_listAchievement.Add(new AchievementInfo("행운꾼", "럭키박스 100회 획득", 12, 50, false, false));
        m_listAchievement.Add(new AchievementInfo("럭키 박서", "럭키박스 1000회 획득", 13, 100, false, false));
    }

    // Update is called once per frame
    void Update()
    {
        // 등급 보상
        int iGrade = SingletonMonoBehaviour<DataMgr>.Instance.Grade;

        // Each check runs only while its entry is still uncleared, so a cleared entry is not
        // re-evaluated; e.g. a grade of 150 clears index 4 but leaves 5 and 6 pending.
        if (m_listAchievement[4].Clear == false)
        {
            m_listAchievement[4].Clear = (iGrade >= 100) ? true : false;
            SetLabelEnable(m_listAchievement[4].Clear);
        }
        if (m_listAchievement[5].Clear == false)
        {
            m_listAchievement[5].Clear = (iGrade >= 1000) ? true : false;
            SetLabelEnable(m_listAchievement[5].Clear);
        }
        if (m_listAchievement[6].Clear == false)
        {
            m_listAchievement[6].Clear = (iGrade >= 2000) ? true : false;
            SetLabelEnable(m_listAchievement[6].Clear);
        }

        // The artifact count is queried only while this entry is pending, not every frame after it
        // clears.
        if (m_listAchievement[11].Clear == false)
        {
            int iArtifactCnt = SingletonMonoBehaviour<DataMgr>.Instance.GetArtifactCount();
            if (iArtifactCnt >= 10)
            {
                m_listAchievement[11].Clear = true;
                SetLabelEnable(m_listAchievement[11].Clear);
            }
        }

        // Several entries clearing in the same frame still produce a single label, because the
        // flag is consumed here.
        if (m_bLabelEnable == true)
        {
            m_bLabelEnable = false;
            // The instance is kept so AchievmenetObserver can destroy it when the board is opened;
            // a later clear replaces the reference with a new instance.
            m_NewLabelObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("NewLabel")) as GameObject;
            m_NewLabelObj.GetComponent<InitPosition>().POSITION = new Vector3(148.0f, 234.0f, 0.0f);
        }
    }

    void LoadAchievementFile()
    {
        // The list must exist before reading, because the loop below assigns into existing entries
        // instead of adding new ones.
        Creater();
        string FilePath = Application.persistentDataPath + "AchievemectInfo" ;
        // With no saved file every counter stays 0 and every entry keeps the flags set in Creater.
        if (System.IO.File.Exists(FilePath) == true)
        {
            using System.IO.FileStream fs = new System.IO.FileStream(FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            System.IO.BinaryReader Reader = new System.IO.BinaryReader(fs);

            // The read order must match SaveAchievementFile exactly: five 32-bit counters, then
            // for each entry an int index and two booleans.
            m_iTouchCnt = Reader.ReadInt32();
            m_iStageCnt = Reader.ReadInt32();
            m_iReincarnationCnt = Reader.ReadInt32();
            m_iGetArtifactCnt = Reader.ReadInt32();
            m_iLuckyBoxCnt = Reader.ReadInt32();

            for (int i = 0; i < m_AchievementCnt; ++i)
            {
                m_listAchievement[i].Index = Reader.ReadInt32();
                m_listAchievement[i].Clear = Reader.ReadBoolean();
                m_listAchievement[i].GetReward = Reader.ReadBoolean();
            }

            Reader.Close();
            fs.Close();
        }
    }

    /// <summary>
    /// Writes the layout that LoadAchievementFile reads back: 20 bytes of counters followed by 14
    /// records of 6 bytes (a 4-byte int and two 1-byte booleans), 104 bytes in total.
    /// </summary>
    public void SaveAchievementFile()
    {
        string FilePath = Application.persistentDataPath + "AchievemectInfo" ;
        System.IO.FileStream fs = new System.IO.FileStream(FilePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
        System.IO.BinaryWriter Writer = new System.IO.BinaryWriter(fs);

        Writer.Write(m_iTouchCnt);
        Writer.Write(m_iStageCnt);
        Writer.Write(m_iReincarnationCnt);
        Writer.Write(m_iGetArtifactCnt);
        Writer.Write(m_iLuckyBoxCnt);

        for (int i = 0; i < m_AchievementCnt; ++i)
        {
            Writer.Write(m_listAchievement[i].Index);
            Writer.Write(m_listAchievement[i].Clear);
            Writer.Write(m_listAchievement[i].GetReward);
        }

        Writer.Close();
        fs.Close();
    }

    /// <summary>
    /// Saving on pause as well as on quit keeps progress even if the app never reaches a normal
    /// quit.
    /// </summary>
    void OnApplicationPause()
    {
        SaveAchievementFile();
    }

    public override void OnApplicationQuit()
    {
        SaveAchievementFile();
    }

    /// <summary>
    /// This only sets the flag; a false argument leaves an already pending label request untouched,
    /// so callers can pass the fresh Clear value straight in.
    /// </summary>
    void SetLabelEnable(bool _bEnable)
    {
        if (_bEnable == true)
        {
            m_bLabelEnable = true;
        }
    }

    /// <summary>
    /// AchievmenetObserver reads this and resets it to null when it destroys the label.
    /// </summary>
    public GameObject NEW_LABELOBJ
    {
        get { return m_NewLabelObj;  }
        set { m_NewLabelObj = value; }
    }

    public void AddTouchCnt()
    {
        // e.g. the 1000th call brings the count to 1000 and clears index 0; index 3 needs
        // 1,000,000,000 calls, which still fits in an int.
        ++m_iTouchCnt;

        if (m_listAchievement[0].Clear == false)
        {
            m_listAchievement[0].Clear = (m_iTouchCnt >= 1000) ? true : false;
            SetLabelEnable(m_listAchievement[0].Clear);
        }
        if (m_listAchievement[1].Clear == false)
        {
            m_listAchievement[1].Clear = (m_iTouchCnt >= 100000) ? true : false;
            SetLabelEnable(m_listAchievement[1].Clear);
        }
        if (m_listAchievement[2].Clear == false)
        {
            m_listAchievement[2].Clear = (m_iTouchCnt >= 10000000) ? true : false;
            SetLabelEnable(m_listAchievement[2].Clear);
        }
        if (m_listAchievement[3].Clear == false)
        {
            m_listAchievement[3].Clear = (m_iTouchCnt >= 1000000000) ? true : false;
            SetLabelEnable(m_listAchievement[3].Clear);
        }
    }

    public void AddReincarnationCnt()
    {
        // The first call clears index 7 at once, since the count reaches 1.
        ++m_iReincarnationCnt;

        if (m_listAchievement[7].Clear == false)
        {
            m_listAchievement[7].Clear = (m_iReincarnationCnt >= 1) ? true : false;
            SetLabelEnable(m_listAchievement[7].Clear);
        }
        if (m_listAchievement[8].Clear == false)
        {
            m_listAchievement[8].Clear = (m_iReincarnationCnt >= 10) ? true : false;
            SetLabelEnable(m_listAchievement[8].Clear);
        }
    }
    public int GetReincarnationCnt()
    {
        return m_iReincarnationCnt;
    }

    /// <summary>
    /// Adds a batch amount rather than one, so a single call can cross both thresholds: from 90,
    /// adding 1000 gives 1090 and clears indices 9 and 10 together.
    /// </summary>
    public void AddGetArtifactCnt(int _iArtifact)
    {
        m_iGetArtifactCnt += _iArtifact;
        if (m_listAchievement[9].Clear == false)
        {
            m_listAchievement[9].Clear = (m_iGetArtifactCnt >= 100) ? true : false;
            SetLabelEnable(m_listAchievement[9].Clear);
        }
        if (m_listAchievement[10].Clear == false)
        {
            m_listAchievement[10].Clear = (m_iGetArtifactCnt >= 1000) ? true : false;
            SetLabelEnable(m_listAchievement[10].Clear);
        }
    }

    public void AddLuckyBoxCnt()
    {
        ++m_iLuckyBoxCnt;

        if (m_listAchievement[12].Clear == false)
        {
            m_listAchievement[12].Clear = (m_iLuckyBoxCnt >= 100) ? true : false;
            SetLabelEnable(m_listAchievement[12].Clear);
        }
        if (m_listAchievement[13].Clear == false)
        {
            m_listAchievement[13].Clear = (m_iLuckyBoxCnt >= 1000) ? true : false;
            SetLabelEnable(m_listAchievement[13].Clear);
        }
    }

    /// <summary>
    /// AchievmenentCreater uses this count to decide how many bars to create.
    /// </summary>
    public int GetAchievmentCount()
    {
        return m_listAchievement.Count;
    }

    /// <summary>
    /// Returns null for an out-of-range index instead of throwing, so callers that read Clear from
    /// the result need a valid index.
    /// </summary>
    public AchievementInfo GetAchievementInfo(int _iIndex)
    {
        if (_iIndex < 0 || _iIndex >= m_listAchievement.Count)
        {
            return null;
        }

        return m_listAchievement[_iIndex];
    }

    /// <summary>
    /// An invalid index or an already claimed reward returns without paying, so repeated calls pay
    /// once. Clear is not checked here; AchievementButton.OnClick checks it before calling.
    /// </summary>
    public void RewardDia(int _iIndex)
    {
        if (_iIndex < 0 || _iIndex >= m_listAchievement.Count)
        {
            return;
        }

        if (m_listAchievement[_iIndex].GetReward == true)
        {
            return;
        }

        int iReward = m_listAchievement[_iIndex].RewardDia;
        SingletonMonoBehaviour<DataMgr>.Instance.Diamond += iReward;

        m_listAchievement[_iIndex].GetReward = true;
    }

    /// <summary>
    /// The most recently created new-achievement label, or null when none is shown.
    /// </summary>
    private GameObject m_NewLabelObj = null;

    int m_iTouchCnt = 0;
    int m_iStageCnt = 0;
    int m_iReincarnationCnt = 0;
    int m_iGetArtifactCnt = 0;
    int m_iLuckyBoxCnt = 0;

    bool m_bInit = false;
    bool m_bLabelEnable = false;

    /// <summary>
    /// Creater fills this list, and its positions are the achievement indices used throughout.
    /// </summary>
    System.Collections.Generic.List<AchievementInfo> m_listAchievement = new System.Collections.Generic.List<AchievementInfo>();
}
