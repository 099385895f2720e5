/*
 * Saves and restores game state held by DataMgr: currency, artifacts, player stats, six skills and
 * savants. Local saves go to binary files in three numbered slots, and the same values are
 * uploaded to a server as one slash-separated string. Init restores state once, from a local
 * "ServerData" file when a PlayerPrefs flag allows and parsing succeeds, otherwise from the slot
 * named by the "DataIndex" pref. Update saves locally about every minute and uploads about every
 * three minutes, and pause and quit do both. Nothing in the stored data labels its fields, so each
 * writer's field order must match its reader's.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.IO;

/// <summary>
/// Singleton component whose Init restores state and whose Update, pause and quit handlers keep it
/// saved.
/// </summary>
public class FileIOMgr : SingletonMonoBehaviour<FileIOMgr>
{
    public enum LAST_DATA_TYPE
    {
        DATA_NONE,
        DATA_LOCAL,
        DATA_SERVER

    }

    /// <summary>
    /// Buffer of stringified values filled by the three Save*ServerData methods in a fixed order,
    /// then joined and sent by the upload coroutine.
    /// </summary>
    List<string> ServerData = new List<string>();

    /// <summary>
    /// Current save slot, cycling 1, 2, 3; 0 means no slot has been written yet, since
    /// PlayerPrefs.GetInt returns 0 for a missing key.
    /// </summary>
    private int m_iDataIndex = 0;
    /// <summary>
    /// Seconds since the last local save; Update resets it after each save.
    /// </summary>
    private float m_fTimer = 0;
    private float m_fServerTimer = 0;

    /// <summary>
    /// Value set by LoadLastTime from the gap between the last saved timestamp and now, or -1 if
    /// that gap came out negative.
    /// </summary>
    private double m_dFlowTime = 0;

    /// <summary>
    /// Written to the "DataVersion" pref by Init whenever the stored value differs.
    /// </summary>
    private string m_strVersionKey = "1.0";
    private bool m_bInit = false;

    public double FlowTime
    {
        get
        {
            return m_dFlowTime;
        }
    }

    public bool INIT
    {
        get
        {
            return m_bInit;
        }
    }

    /// <summary>
    /// Must run before any save, because SaveData and OnApplicationQuit rely on state restored here
    /// and on m_bInit.
    /// </summary>
    public override void Init()
    {
        Debug.Log("Init");
        LoadLastTime();

        // The server copy is tried only when this pref holds the exact marker string. On success,
        // Init returns here and skips both the slot load and the version write below.
        if ( PlayerPrefs.GetString("ServerDataLoad") == "SJ_OK" )
        {
            m_bInit = ServerDataLoad();
            if ( m_bInit == true )
                return;
        }
        
        // Reaches here when the flag is absent or ServerDataLoad failed; a stored 0 means there is
        // no slot to read.
        m_iDataIndex = PlayerPrefs.GetInt("DataIndex");
        
        if (m_iDataIndex != 0)
        {
            LoadData();
        }

        // Stores the current version key so the pref always ends up equal to m_strVersionKey.
        if (PlayerPrefs.GetString("DataVersion") != m_strVersionKey)
        {
            PlayerPrefs.SetString("DataVersion", m_strVersionKey);
        }

        // Set even when slot files are missing, because the slot loaders just log and return in
        // that case.
        m_bInit = true;
    }

    /// <summary>
    /// Turns the timestamp saved with the current slot and the current local time into weighted
    /// sums using the TimeScailValue factors, and stores their difference in m_dFlowTime.
    /// </summary>
    private void LoadLastTime()
    {
        try 
        {
            int iDateIndex = PlayerPrefs.GetInt("DataIndex");
            // Uses the DataIndex pref, which SaveData updates only after writing every file, so
            // this names the last fully written slot.
            string FilePath = Application.persistentDataPath + "LastDataTime" + iDateIndex;
            
            double startTime = 0;
            double endTime = 0;

            if (File.Exists(FilePath))
            {
                using FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
                BinaryReader reader = new BinaryReader(fs);

                // The read order year, month, day, hour, minute, second matches the write order in
                // SaveLastDataTime; each value is an Int32.
                double year = (double)reader.ReadInt32() * TimeScailValue.g_iYear;
                double month = (double)reader.ReadInt32() * TimeScailValue.g_iMonth;
                double day = (double)reader.ReadInt32() * TimeScailValue.g_iDay;
                double hour = (double)reader.ReadInt32() * TimeScailValue.g_iHour;
                double minute = (double)reader.ReadInt32() * TimeScailValue.g_iMinute;
                double second = reader.ReadInt32();
                reader.Close();
                fs.Close();
                
                // With no file, startTime stays 0, so the flow time is the full weighted value of
                // the current time.
                startTime =  (year + month + day + hour + minute + second);
            }

            DateTime ClientNow = DateTime.Now;
            double nowYear = (double)ClientNow.Year * TimeScailValue.g_iYear;
            double nowMonth = (double)ClientNow.Month * TimeScailValue.g_iMonth;
            double nowDay = (double)ClientNow.Day * TimeScailValue.g_iDay;
            double nowHour = (double)ClientNow.Hour * TimeScailValue.g_iHour;
            double nowMinute = (double)ClientNow.Minute * TimeScailValue.g_iMinute;
            double nowSecond = ClientNow.Second;
            
            endTime =  (nowYear + nowMonth + nowDay + nowHour + nowMinute + nowSecond);
            
            // Each field is weighted the same way on both sides, so the difference reflects the
            // change in every field.
            m_dFlowTime = (endTime - startTime);

            // A clock set backwards gives a negative difference, which is clamped to the sentinel
            // -1.
            if ( m_dFlowTime < 0 )
                m_dFlowTime = -1;
        }
        catch  
        {
            // Any read or conversion error is only logged, and m_dFlowTime keeps its previous
            // value, which is 0 on a first call.
            Debug.Log("ConvertError");
        }
        
    }

    /// <summary>
    /// Time.deltaTime is in seconds, so local saves happen about every 60 s and uploads about every
    /// 180 s of unpaused frames.
    /// </summary>
    void Update()
    {
        m_fTimer += Time.deltaTime;
        m_fServerTimer += Time.deltaTime;
        // Strict greater-than, so the save fires on the first frame after 60 s has passed, and the
        // counter restarts at 0 rather than carrying the excess.
        if (m_fTimer > 60)
        {
            SaveData();
            m_fTimer = 0;
        }

        if (m_fServerTimer > 180)
        {
            DataSaveToServer();
            m_fServerTimer = 0;
        }
    }

    /// <summary>
    /// Formats the current local time, not a stored one, as "[Y/M/D/h/m/s]" with unpadded numbers;
    /// it is sent as the upload's TimeData field.
    /// </summary>
    public string LastTimeToString()
    {
        DateTime now = DateTime.Now;

        StringBuilder sb = new StringBuilder();
        sb.Append("[");
        sb.Append(now.Year.ToString());
        sb.Append("/");
        sb.Append(now.Month.ToString());
        sb.Append("/");
        sb.Append(now.Day.ToString());
        sb.Append("/");
        sb.Append(now.Hour.ToString());
        sb.Append("/");
        sb.Append(now.Minute.ToString());
        sb.Append("/");
        sb.Append(now.Second.ToString());
        sb.Append("]");

        return sb.ToString();
    }


    /// <summary>
    /// Skips the upload entirely when the device reports no network, and builds the payload only
    /// when it will be sent.
    /// </summary>
    private void DataSaveToServer()
    {
        if ( Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Clears leftovers so the payload holds just this snapshot.
            ServerData.Clear();
            SaveStaticServerData();
            SavePlayerServerData();
            SaveSavantServerData();
            // The order static, then player, then savant must match the parse order in
            // ServerDataLoad.
            StartCoroutine("DataSaveToServerCoroutine");
        }
    }


    /// <summary>
    /// Moves to the next slot before writing, so the newest save never overwrites the one it will
    /// be restored from. For example, a stored index of 3 becomes 4 and wraps to 1.
    /// </summary>
    public void SaveData()
    {
        m_iDataIndex = PlayerPrefs.GetInt("DataIndex") + 1;
        if (m_iDataIndex > 3)
        {
            m_iDataIndex = 1;
        }

        SaveStaticData();
        SavePlayerInfo();
        SaveSavantInfo();
        SaveLastDataTime();
        // Stored last, so if a write above throws, the pref still points at the previous complete
        // slot.
        PlayerPrefs.SetInt("DataIndex", m_iDataIndex);
    }

    /// <summary>
    /// Loads the static, player and savant files of m_iDataIndex, after rolling back one slot if
    /// the "DataBrake" pref is 1.
    /// </summary>
    void LoadData()
    {
        // Rolls back to the previous slot, wrapping 1 to 3, and clears the pref so the rollback
        // happens once.
        if (PlayerPrefs.GetInt("DataBrake") == 1)
        {
            m_iDataIndex--;
            if (m_iDataIndex == 0)
            {
                m_iDataIndex = 3;
            }
            PlayerPrefs.SetInt("DataBrake", 0);
        }


                
        LoadStaticData();
        LoadPlayerInfo();
        LoadSavantInfo();
    }
    

    /// <summary>
    /// Joins the ServerData buffer as "[v1/v2/.../]": each value followed by a slash, wrapped in
    /// square brackets.
    /// </summary>
    private string SJSerialize(List<string> _listData)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("[");
        for (int i = 0; i < ServerData.Count; i++)
        {
            sb.Append(ServerData[i]);
            sb.Append("/");
        }
        sb.Append("]");

        return sb.ToString();
    }

    /// <summary>
    /// Drops the first character, then cuts out each substring before a slash. For "[a/b/]" this
    /// gives "a" and "b", and the trailing "]" is left over and ignored.
    /// </summary>
    private List<string> SJDeSerialize(string _strData)
    {
        List<string> listStr = new List<string>();

        // Throws on an empty string. ServerDataLoad, the only caller shown, catches that and
        // returns false.
        _strData = _strData.Remove(0, 1);
        while (true)
        {
            int index = _strData.IndexOf("/");

            if (index == -1)
                break;

            // Values cannot contain a slash, as it always ends a value.
            listStr.Add(_strData.Substring(0, index));

            _strData = _strData.Remove(0, index+1);
        }
        return listStr;
    }


    /// <summary>
    /// Parses the local "ServerData" file into DataMgr and returns false on any exception, such as
    /// a missing file, a too-short list or a bad number, so Init falls back to the slots.
    /// </summary>
    private bool ServerDataLoad()
    {
        try
        {
            string FilePath = Application.persistentDataPath + "ServerData";
            
            using FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(fs);

            
            string data = reader.ReadString();

            
            reader.Close();
            fs.Close();

            // Discards everything up to and including the first ']' before the list is split.
            int index = data.IndexOf("]");

            data = data.Remove(0, index + 1);

            // Indices are consumed in exactly the order the Save*ServerData methods appended them,
            // tracked by iIndex.
            List<string> listData = SJDeSerialize(data);
            int iIndex = 0;

            SingletonMonoBehaviour<DataMgr>.Instance.Diamond = Convert.ToInt32(listData[iIndex]);
            iIndex++;
            SingletonMonoBehaviour<DataMgr>.Instance.Artifact = Convert.ToInt32(listData[iIndex]);
            iIndex++;

            // Count prefix, followed by that many (number, level, value) triples.
            int iArtifCount = Convert.ToInt32(listData[iIndex]);
            iIndex++;

            for (int i = 0; i < iArtifCount; i++)
            {

                int iArtifNumber = Convert.ToInt32(listData[iIndex]);
                iIndex++;

                int iArtifLevel = Convert.ToInt32(listData[iIndex]);
                iIndex++;

                int iArtifValue = Convert.ToInt32(listData[iIndex]);
                iIndex++;

                Artifact tInfo = new Artifact();
                tInfo.m_tInfo = SingletonMonoBehaviour<ArtifactMgr>.Instance.GetArtifactProtoInfo(iArtifNumber);
                
                tInfo.m_iArtifactLevel = iArtifLevel;
                tInfo.m_iCurrntValue = iArtifValue;
                // Tap damage is derived rather than stored: for example, level 3 with a base tap
                // damage of 5 gives 15.
                tInfo.m_iCurrentTapDamage = iArtifLevel * tInfo.m_tInfo.m_iBaseTapDamage;
                
                SingletonMonoBehaviour<DataMgr>.Instance.AddAtifact(tInfo);
            }

            Debug.Log("LoadStaticData");

            SingletonMonoBehaviour<DataMgr>.Instance.PlayerAtt = Convert.ToDouble(listData[iIndex]);
            iIndex++;
            SingletonMonoBehaviour<DataMgr>.Instance.PlayerLevel = Convert.ToInt32(listData[iIndex]);
            iIndex++;
            SingletonMonoBehaviour<DataMgr>.Instance.Gold = Convert.ToDouble(listData[iIndex]);
            iIndex++;
            SingletonMonoBehaviour<DataMgr>.Instance.Grade = Convert.ToInt32(listData[iIndex]);
            iIndex++;


            float bp = Convert.ToSingle(listData[iIndex]);
            iIndex++;
            
            // Truncates toward zero to a multiple of 10; for example, 47.9 gives 4.79, then 4,
            // then 40.
            SingletonMonoBehaviour<DataMgr>.Instance.BP = ((int)(bp / 10f)) * 10;

            // Six skills, each a (level, value, timer) triple; SetSkillValue is passed i + 1 while
            // GetPlayerSkill takes i.
            for (int i = 0; i < 6; i++)
            {
                int iSkillLevel = Convert.ToInt32(listData[iIndex]);
                iIndex++;

                double dValue = Convert.ToDouble(listData[iIndex]);
                iIndex++;

                float fTimer = Convert.ToSingle(listData[iIndex]);
                iIndex++;

                // A level of 0 skips SetSkillValue, but the timer is still restored.
                if (iSkillLevel != 0)
                {
                    SingletonMonoBehaviour<DataMgr>.Instance.SetSkillValue(i + 1, iSkillLevel, dValue);
                }

                PlayerSkill tInfo = SingletonMonoBehaviour<DataMgr>.Instance.GetPlayerSkill(i);
                tInfo.Timer = fTimer;
            }
            Debug.Log("LoadPlayerData");
            // Savant block: a count, then (id, level, DPS, skill level) quadruples, matching
            // SaveSavantServerData.
            int iSavantCount = Convert.ToInt32(listData[iIndex]);
            iIndex++;

            for (int i = 0; i < iSavantCount; i++)
            {
                int iSavantID = Convert.ToInt32(listData[iIndex]);
                iIndex++;

                int iLevel = Convert.ToInt32(listData[iIndex]);
                iIndex++;

                double dDPS = Convert.ToDouble(listData[iIndex]);
                iIndex++;

                int iSkillLevel = Convert.ToInt32(listData[iIndex]);
                iIndex++;

                // Level and DPS are applied through SavantUpGrade, then the skill level through
                // SavantSkillActive, per savant.
                SingletonMonoBehaviour<DataMgr>.Instance.SavantUpGrade(iSavantID, iLevel, dDPS, 0);
                SingletonMonoBehaviour<DataMgr>.Instance.SavantSkillActive(iSavantID, iSkillLevel);
                
            }
            Debug.Log("LoadSavantData");
            
        }
        catch
        {
            // Returning false here is what makes Init read the local slots instead.
            return false;
        }

        return true;
    }

    /// <summary>
    /// Writes the "PlayerInfo" file of the current slot: attack, level, gold, grade, BP, then six
    /// skill triples, in the order LoadPlayerInfo reads them.
    /// </summary>
    private void SavePlayerInfo()
    {
        string FilePath = Application.persistentDataPath + "PlayerInfo" + m_iDataIndex;
        FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.Write);
        BinaryWriter writer = new BinaryWriter(fs);
        
        writer.Write(SingletonMonoBehaviour<DataMgr>.Instance.PlayerAtt);
        writer.Write(SingletonMonoBehaviour<DataMgr>.Instance.PlayerLevel);
        writer.Write(SingletonMonoBehaviour<DataMgr>.Instance.Gold);
        writer.Write(SingletonMonoBehaviour<DataMgr>.Instance.Grade);

        // Read back with ReadSingle, so the reader expects a 4-byte float here.
        writer.Write(SingletonMonoBehaviour<DataMgr>.Instance.BP);


        // The skill count of 6 is fixed on both the write side and the read side.
        for (int i = 0; i < 6; i++)
        {
            PlayerSkill tInfo = SingletonMonoBehaviour<DataMgr>.Instance.GetPlayerSkill(i);
            writer.Write(tInfo.SkillLevel);
            writer.Write(tInfo.SkillValue);
            writer.Write(tInfo.Timer);
            
        }


        writer.Close();
        fs.Close();
    }
    

    /// <summary>
    /// Posts the joined buffer together with the local user id and the current time, and the
    /// coroutine ends once the request completes.
    /// </summary>
    private IEnumerator DataSaveToServerCoroutine()
    {
        string data = SJSerialize(ServerData);

        WWWForm wwwForm = new WWWForm();

        // The form fields are UserID, DataType = "Save", SaveData and TimeData.
        wwwForm.AddField("UserID", Social.localUser.id);
        wwwForm.AddField("DataType", "Save");
        wwwForm.AddField("SaveData", data);
        wwwForm.AddField("TimeData", LastTimeToString());

        WWW wwwData = new WWW("http://203.0.113.10/DataServer.php", wwwForm);
        // The buffer is cleared as soon as the request is created, since the payload string was
        // already built.
        ServerData.Clear();

        // Yields until the WWW request is done.
        yield return wwwData;

    }

    /// <summary>
    /// Appends player values in the same order as SavePlayerInfo, using ToString with the current
    /// culture.
    /// </summary>
    private void SavePlayerServerData()
    {
        DataMgr playerData = SingletonMonoBehaviour<DataMgr>.Instance;

        ServerData.Add( playerData.PlayerAtt.ToString());
        ServerData.Add( playerData.PlayerLevel.ToString());
        ServerData.Add( playerData.Gold.ToString());
        ServerData.Add( playerData.Grade.ToString());
        ServerData.Add( playerData.BP.ToString());
        
        for (int i = 0; i < 6; i++)
        {
            PlayerSkill tInfo = playerData.GetPlayerSkill(i);

            ServerData.Add( tInfo.SkillLevel.ToString());
            ServerData.Add( tInfo.SkillValue.ToString());
            ServerData.Add( tInfo.Timer.ToString());           
        }
    }

    /// <summary>
    /// Appends a count, then for each savant its key, level, DPS and skill count.
    /// </summary>
    private void SaveSavantServerData()
    {
        Dictionary<int, Savant> SavantContainer = SingletonMonoBehaviour<DataMgr>.Instance.GetSavantContainer();
        Dictionary<int, Savant>.Enumerator iter = SavantContainer.GetEnumerator();

        int iCount = SavantContainer.Count;

        ServerData.Add(iCount.ToString());

        while (iter.MoveNext())
        {
            ServerData.Add( iter.Current.Key.ToString());
            ServerData.Add( iter.Current.Value.Level.ToString());
            ServerData.Add( iter.Current.Value.DPS.ToString());
            ServerData.Add( iter.Current.Value.SkillCnt.ToString());
        }
    }

    /// <summary>
    /// Appends the diamond and artifact values, then an artifact count and a triple per artifact;
    /// it runs first, so these lead the payload.
    /// </summary>
    private void SaveStaticServerData()
    {
        ServerData.Add(SingletonMonoBehaviour<DataMgr>.Instance.Diamond.ToString());
        ServerData.Add(SingletonMonoBehaviour<DataMgr>.Instance.Artifact.ToString());
        Dictionary<string, Artifact> artifactContainer = SingletonMonoBehaviour<DataMgr>.Instance.GetArtifactContainer();
        Dictionary<string, Artifact>.Enumerator iter = artifactContainer.GetEnumerator();

        ServerData.Add(artifactContainer.Count.ToString());

        while (iter.MoveNext())
        {
            ServerData.Add( iter.Current.Value.m_tInfo.m_iArtifactNumber.ToString());
            ServerData.Add( iter.Current.Value.m_iArtifactLevel.ToString());
            ServerData.Add( iter.Current.Value.m_iCurrntValue.ToString());
        }
    }
    
    /// <summary>
    /// Records the save time of the current slot as six Int32 fields, which LoadLastTime later
    /// reads back.
    /// </summary>
    private void SaveLastDataTime()
    {
        string FilePath = Application.persistentDataPath + "LastDataTime" + m_iDataIndex;
        FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.Write);
        BinaryWriter writer = new BinaryWriter(fs);
        
        DateTime now = DateTime.Now;

        writer.Write(now.Year);
        writer.Write(now.Month);
        writer.Write(now.Day);
        writer.Write(now.Hour);
        writer.Write(now.Minute);
        writer.Write(now.Second);
        
        
        

        writer.Close();
        fs.Close();
        
    }

    /// <summary>
    /// Writes the current year, month, day, hour and minute to separate prefs and sets "GetGold" to
    /// 2, unless an object named "BonusGold" exists in the scene.
    /// </summary>
    void SaveTimeData()
    {
        // GameObject.Find searches only active objects by exact name.
        if (GameObject.Find("BonusGold") != null)
        {
            return;
        }


        DateTime now = DateTime.Now;

        PlayerPrefs.SetInt("Year", now.Year);
        PlayerPrefs.SetInt("Month", now.Month);
        PlayerPrefs.SetInt("day", now.Day);
        PlayerPrefs.SetInt("Hour", now.Hour);
        PlayerPrefs.SetInt("Minute", now.Minute);

        // This value is written together with the timestamp above and is skipped when the method
        // returns early.
        PlayerPrefs.SetInt("GetGold", 2);
        
    }

    /// <summary>
    /// Writes the "SavantInfo" file of the current slot: a count, then (id, level, DPS, skill
    /// count) per entry, the format LoadSavantInfo reads.
    /// </summary>
    private void SaveSavantInfo()
    {
        string FilePath = Application.persistentDataPath + "SavantInfo" + m_iDataIndex;
        FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.Write);
        BinaryWriter writer = new BinaryWriter(fs);
        
        Dictionary<int, Savant> SavantContainer = SingletonMonoBehaviour<DataMgr>.Instance.GetSavantContainer();
        Dictionary<int, Savant>.Enumerator iter = SavantContainer.GetEnumerator();

        int iCount = SavantContainer.Count;

        writer.Write(iCount);

        while (iter.MoveNext())
        {
            
            writer.Write(iter.Current.Key);
            writer.Write(iter.Current.Value.Level);
            writer.Write(iter.Current.Value.DPS);
            writer.Write(iter.Current.Value.SkillCnt);
            
            
        }

        writer.Close();
        fs.Close();
    }

    /// <summary>
    /// Writes the "StaticData" file of the current slot: diamond, artifact value, count, then a
    /// triple per artifact.
    /// </summary>
    private void SaveStaticData()
    {
        string FilePath = Application.persistentDataPath + "StaticData" + m_iDataIndex;
        FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.Write);
        BinaryWriter writer = new BinaryWriter(fs);
        
        writer.Write(SingletonMonoBehaviour<DataMgr>.Instance.Diamond);
        Dictionary<string, Artifact> artifactContainer = SingletonMonoBehaviour<DataMgr>.Instance.GetArtifactContainer();
        Dictionary<string, Artifact>.Enumerator iter = artifactContainer.GetEnumerator();
        // Artifact is written after Diamond even though the enumerator is created in between,
        // which keeps the order LoadStaticData reads.
        writer.Write(SingletonMonoBehaviour<DataMgr>.Instance.Artifact);
        writer.Write(artifactContainer.Count);

        while (iter.MoveNext())
        {
            writer.Write(iter.Current.Value.m_tInfo.m_iArtifactNumber);
            writer.Write(iter.Current.Value.m_iArtifactLevel);
            writer.Write(iter.Current.Value.m_iCurrntValue);
            
        }

        writer.Close();
        fs.Close();
    }

    /// <summary>
    /// Restores player values from the current slot; a missing file only logs and leaves DataMgr
    /// unchanged.
    /// </summary>
    void LoadPlayerInfo()
    {
        string FilePath = Application.persistentDataPath + "PlayerInfo" + m_iDataIndex;
        if (!File.Exists(FilePath))
        {
            Debug.Log("Don't File");
            return;
        }

        using FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
        BinaryReader reader = new BinaryReader(fs);

        SingletonMonoBehaviour<DataMgr>.Instance.PlayerAtt = reader.ReadDouble();
        SingletonMonoBehaviour<DataMgr>.Instance.PlayerLevel = reader.ReadInt32();
        SingletonMonoBehaviour<DataMgr>.Instance.Gold = reader.ReadDouble();
        SingletonMonoBehaviour<DataMgr>.Instance.Grade = reader.ReadInt32();

        // The float BP is rounded down to a multiple of 10 exactly as in ServerDataLoad.
        float bp = reader.ReadSingle();
        
        SingletonMonoBehaviour<DataMgr>.Instance.BP = ((int)(bp / 10f)) * 10;


        for (int i = 0; i < 6; i++)
        {
            int iSkillLevel = reader.ReadInt32();
            double dValue = reader.ReadDouble();
            float fTimer = reader.ReadSingle();

            // As in ServerDataLoad, a zero level leaves the skill value untouched but still
            // restores the timer.
            if (iSkillLevel != 0)
            {
                SingletonMonoBehaviour<DataMgr>.Instance.SetSkillValue(i + 1, iSkillLevel, dValue);
            }

            PlayerSkill tInfo = SingletonMonoBehaviour<DataMgr>.Instance.GetPlayerSkill(i);
            tInfo.Timer = fTimer;
            Debug.Log(i.ToString() + "\t" + fTimer.ToString());
        }


        reader.Close();
        fs.Close();
    }

    /// <summary>
    /// Restores savants from the current slot, one SavantUpGrade and one SavantSkillActive call per
    /// stored entry.
    /// </summary>
    void LoadSavantInfo()
    {
        string FilePath = Application.persistentDataPath + "SavantInfo" + m_iDataIndex;
        if (!File.Exists(FilePath))
        {
            Debug.Log("Don't File");
            return;
        }

        using FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
        BinaryReader reader = new BinaryReader(fs);

        int iCount = reader.ReadInt32();

        for(int i = 0; i < iCount; i++)
        {
            
            int iID = reader.ReadInt32();
            int iLevel = reader.ReadInt32();
            double dDPS = reader.ReadDouble();
            int iSkillLevel = reader.ReadInt32();

            SingletonMonoBehaviour<DataMgr>.Instance.SavantUpGrade(iID, iLevel, dDPS, 0);
            SingletonMonoBehaviour<DataMgr>.Instance.SavantSkillActive(iID, iSkillLevel);
        }
        
        reader.Close();
        fs.Close();
    }

    /// <summary>
    /// Restores the diamond and artifact values and rebuilds each artifact from its proto info; a
    /// missing file only logs.
    /// </summary>
    void LoadStaticData()
    {
        string FilePath = Application.persistentDataPath + "StaticData" + m_iDataIndex;
        if (!File.Exists(FilePath))
        {
            Debug.Log("Don't File");
            return;
        }

        using FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
        BinaryReader reader = new BinaryReader(fs);

        SingletonMonoBehaviour<DataMgr>.Instance.Diamond = reader.ReadInt32();
        SingletonMonoBehaviour<DataMgr>.Instance.Artifact = reader.ReadInt32();

        int iArtifCount = reader.ReadInt32();

        for ( int i = 0; i < iArtifCount; i++)
        {
            int iArtifNumber = reader.ReadInt32();
            int iArtifLevel = reader.ReadInt32();
            int iArtifValue = reader.ReadInt32();

            Artifact tInfo = new Artifact();
            tInfo.m_tInfo = SingletonMonoBehaviour<ArtifactMgr>.Instance.GetArtifactProtoInfo(iArtifNumber);
            tInfo.m_iArtifactLevel = iArtifLevel;
            tInfo.m_iCurrntValue = iArtifValue;
            // Tap damage is recomputed from level and base, as in the server load path.
            tInfo.m_iCurrentTapDamage = iArtifLevel * tInfo.m_tInfo.m_iBaseTapDamage;
            
            SingletonMonoBehaviour<DataMgr>.Instance.AddAtifact(tInfo);
        }

        reader.Close();
        fs.Close();
    }

    /// <summary>
    /// Persists everything on pause, in the order lucky box count, time prefs, local slot save,
    /// then upload.
    /// </summary>
    void OnApplicationPause()
    {
        PlayerPrefs.SetInt("LuckyBoxCnt", SingletonMonoBehaviour<GameMgr>.Instance.LuckyBoxCnt);
        SaveTimeData();        
        SaveData();
        DataSaveToServer();
    }

    /// <summary>
    /// Runs the same save sequence as OnApplicationPause, but only after a successful Init.
    /// </summary>
    public override void OnApplicationQuit()
    {
        // A start whose data failed to load quits at once (GameMgr.Init) and must leave the slots
        // and the server copy as they are, for the next start to restore from.
        if (m_bInit == false)
            return;
        PlayerPrefs.SetInt("LuckyBoxCnt", SingletonMonoBehaviour<GameMgr>.Instance.LuckyBoxCnt);
        SaveTimeData();
        SaveData();
        DataSaveToServer();
    }
    /// <summary>
    /// Deletes the player and savant files of slots 1 to 3. Static data and timestamp files are
    /// kept, and the DataIndex pref is not changed.
    /// </summary>
    void ResetData()
    {
        for (int i = 1; i < 4; i++)
        {
            string SavantFilePath = Application.persistentDataPath + "SavantInfo" + i;
            string PlayerFilePath = Application.persistentDataPath + "PlayerInfo" + i;

            if (File.Exists(SavantFilePath))
            {
                FileInfo TheFile = new FileInfo(SavantFilePath);
                TheFile.Delete();
            }
            
            if (File.Exists(PlayerFilePath))
            {
                FileInfo TheFile = new FileInfo(PlayerFilePath);
                TheFile.Delete();
            }
        }
    }

    
    /// <summary>
    /// Starts a new run while keeping static data: it sets the "BackGround" pref to 0, saves the
    /// time prefs, writes static data, then deletes player and savant files.
    /// </summary>
    public void ReincarnationGame()
    {
        PlayerPrefs.SetInt("BackGround", 0);
        SaveTimeData();
        // Writes to the current slot without advancing it, so the next LoadData finds static data
        // there and no player or savant files.
        SaveStaticData();
        ResetData();
    }
}
