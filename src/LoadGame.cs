/*
 * Runs the loading scene. It compares the app version with a JSON file on a server and, if a
 * restore is pending, downloads saved data for the signed-in user. AppVersionCheck and
 * ServerDataLoad report back through m_eVersionCheck and m_bInit. Update waits until both have
 * settled and 3.5 seconds have passed, then shows UpdatePopup for a forced update or loads scene
 * 1. Server data is written to a file only when CompareTimeToFile finds the server's timestamp
 * newer than the local one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using LitJson;

public class LoadGame : MonoBehaviour {

    enum VERSION_CHECK
    {
        CHECK_FAIL = 0,
        CHECK_ING,
        CHECK_SUCCESS,
    }
    VERSION_CHECK m_eVersionCheck = VERSION_CHECK.CHECK_FAIL;

    float m_fTime = 0.0f;

    bool m_bInit = false;

    readonly string m_strCurApkVersion = "version_1.53";
    string m_strLastVersion = string.Empty;

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        GooglePlayGames.PlayGamesPlatform.Activate();
        // Reset on every launch, so this key reads SJ_OK only after ServerDataLoad completes
        // during this run.
        PlayerPrefs.SetString("ServerDataLoad", "SJ_FAIL");
        if( Application.internetReachability != NetworkReachability.NotReachable )
        {

            // Set before the coroutine starts, so Update waits until the version reply or its
            // error arrives.
            m_eVersionCheck = VERSION_CHECK.CHECK_ING;
            StartCoroutine("AppVersionCheck");
            
            // With DataBrake set, m_bInit stays false until the sign-in callback or the data load
            // sets it, which keeps Update on this scene.
            if (PlayerPrefs.GetInt("DataBrake") == 1)
            {
                Social.localUser.Authenticate((bool success) =>
                {
                    if (success)
                        StartCoroutine("ServerDataLoad");
                    else
                        m_bInit = true;
                });
                return;
            }
        }
        // With no network or no pending restore, there is no data load to wait for.
        m_bInit = true;

    }

    IEnumerator ServerDataLoad()
    {
        string UserID = Social.localUser.id;
        // Gives the user id one more second to appear after sign-in; if it is still empty, the
        // load is skipped.
        if( UserID == null ||UserID == string.Empty )
        {
            yield return new WaitForSeconds(1.0f);
            UserID = Social.localUser.id;
            if (UserID == null || UserID == string.Empty)
            {
                m_bInit = true;
                yield break;
            }
        }

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("UserID", UserID);

        wwwForm.AddField("DataType", "Load");
        WWW wwwDataLoad = new WWW("http://203.0.113.10/DataServer.php", wwwForm);

        yield return wwwDataLoad;

        if (wwwDataLoad.error != null || wwwDataLoad.text == "NoData")
        {
            m_bInit = true;
            yield break;
        }

        string strData = wwwDataLoad.text.Trim();
        Debug.Log(strData);
        // A reply without the EOF marker is treated as incomplete and discarded.
        int iIndex = strData.IndexOf("EOF");
        if (iIndex == -1)
        {
            m_bInit = true;
            yield break;
        }

        // The timestamp is the leading block up to the first ]. If there is none, IndexOf gives
        // -1, the substring is empty, and CompareTimeToFile returns false through its catch.
        int iTimeIndex = strData.IndexOf("]");
        string strTimeData = strData.Substring(0, iTimeIndex+1);

        if( CompareTimeToFile(strTimeData) == false )
        {
            m_bInit = true;
            yield break;
        }
        // The file name is appended directly to persistentDataPath, and the whole trimmed reply,
        // timestamp included, is written as one length-prefixed BinaryWriter string.
        string strPath = Application.persistentDataPath + "ServerData";
        FileStream SaveFile = new FileStream(strPath, FileMode.Create, FileAccess.Write);
        BinaryWriter Writer = new BinaryWriter(SaveFile);
        Writer.Write(strData);
        Writer.Close();
        SaveFile.Close();
        wwwDataLoad.Dispose();

        PlayerPrefs.SetString("ServerDataLoad", "SJ_OK");
        // Clearing DataBrake stops the next launch from downloading again.
        PlayerPrefs.SetInt("DataBrake", 0);
        m_bInit = true;
        yield return null;
    }

    /// <summary>
    /// Returns true only when the server timestamp is later than the one stored in the LastDataTime
    /// file named with the DataIndex preference. Both times are turned into one number by
    /// multiplying each part by its TimeScailValue factor and summing, with seconds left unscaled.
    /// </summary>
    bool CompareTimeToFile(string _strServerLastTime)
    {
        try
        {
            int iDataIndex = PlayerPrefs.GetInt("DataIndex");
            string strPath = Application.persistentDataPath + "LastDataTime" + iDataIndex.ToString();
            float fTimeFile = 0.0f;
            float fTimeServer = 0.0f;

            //load Time
            if (File.Exists(strPath))
            {
                using FileStream TimeFile = new FileStream(strPath, FileMode.Open, FileAccess.Read);
                BinaryReader Reader = new BinaryReader(TimeFile);

                // The file holds year, month, day, hour, minute and second as six Int32 values in
                // that order. If the file is missing, fTimeFile stays 0, so any valid server time
                // counts as newer.
                float fFileYear     = ((float)Reader.ReadInt32()) * TimeScailValue.g_iYear;
                float fFileMonth    = ((float)Reader.ReadInt32()) * TimeScailValue.g_iMonth;
                float fFileDay      = ((float)Reader.ReadInt32()) * TimeScailValue.g_iDay;
                float fFileHour     = ((float)Reader.ReadInt32()) * TimeScailValue.g_iHour;
                float fFileMinute   = ((float)Reader.ReadInt32()) * TimeScailValue.g_iMinute;
                float fFileSecond   = Reader.ReadInt32();
                fTimeFile = fFileYear + fFileMonth +  fFileDay + fFileHour + fFileMinute + fFileSecond;
                Reader.Close();
                TimeFile.Close();
            }

            // Strips the closing and then the opening bracket, so [1/2/3/4/5/6] becomes
            // 1/2/3/4/5/6.
            _strServerLastTime = _strServerLastTime.Remove(_strServerLastTime.Length - 1, 1);
            _strServerLastTime = _strServerLastTime.Remove(0, 1);

            // Each step reads the number before the next / and removes it along with the slash, so
            // after the year, 2/3/4/5/6 remains.
            int iIndex = _strServerLastTime.IndexOf("/");

            float fYear     = (float)Convert.ToInt32(_strServerLastTime.Substring(0, iIndex)) * TimeScailValue.g_iYear;
            _strServerLastTime = _strServerLastTime.Remove(0,iIndex+1);

            iIndex = _strServerLastTime.IndexOf("/");
            float fMonth    = (float)Convert.ToInt32(_strServerLastTime.Substring(0, iIndex))* TimeScailValue.g_iMonth;
            _strServerLastTime = _strServerLastTime.Remove(0, iIndex + 1);

            iIndex = _strServerLastTime.IndexOf("/");
            float fDay      = (float)Convert.ToInt32(_strServerLastTime.Substring(0, iIndex))* TimeScailValue.g_iDay;
            _strServerLastTime = _strServerLastTime.Remove(0, iIndex + 1);

            iIndex = _strServerLastTime.IndexOf("/");
            float fHour     = (float)Convert.ToInt32(_strServerLastTime.Substring(0, iIndex))* TimeScailValue.g_iHour;
            _strServerLastTime = _strServerLastTime.Remove(0, iIndex + 1);

            iIndex = _strServerLastTime.IndexOf("/");
            float fMinute   = (float)Convert.ToInt32(_strServerLastTime.Substring(0, iIndex))* TimeScailValue.g_iMinute;
            _strServerLastTime = _strServerLastTime.Remove(0, iIndex + 1);

            iIndex = _strServerLastTime.IndexOf("/");
            // The last remainder, 6 in the example, has no slash and is converted whole as
            // seconds.
            float fSecond   = Convert.ToInt32(_strServerLastTime);

            fTimeServer = fYear + fMonth + fDay + fHour + fMinute + fSecond;

            // Equal timestamps give false, so data with the same time is not written again.
            return fTimeFile < fTimeServer ? true : false;
        }
        catch
        {
            // Any read or parse failure, such as a non-numeric part or a missing slash, is
            // reported as not newer.
            Debug.Log("ConvertError");
            return false;
        }
    }

    IEnumerator AppVersionCheck()
    {
        // The reply is kept as raw text and parsed later in Update.
        WWW wwwVersionControl = new WWW("http://203.0.113.10/Version_ProjectGM.json");

        yield return wwwVersionControl;
        if (wwwVersionControl.error != null)
        {
            // A failed version check does not block startup; Update skips the comparison and loads
            // the next scene.
            m_eVersionCheck = VERSION_CHECK.CHECK_FAIL;
            yield break;
        }
        m_strLastVersion = wwwVersionControl.text;
        wwwVersionControl.Dispose();
        m_eVersionCheck = VERSION_CHECK.CHECK_SUCCESS;
        yield return null;
    }

    void Update()
    {
        m_fTime += Time.deltaTime;

        // Holds this scene for at least 3.5 seconds and until both the data load and the version
        // check have settled.
        if (m_fTime < 3.5f || m_bInit == false || m_eVersionCheck == VERSION_CHECK.CHECK_ING)
            return;

        // Reachability is checked again here, so losing the connection after the check skips the
        // version comparison.
        bool bConnect = Application.internetReachability != NetworkReachability.NotReachable;
        if ( bConnect == true && m_eVersionCheck == VERSION_CHECK.CHECK_SUCCESS )
        {
            
            try
            {
                JsonData LastVersionData = JsonMapper.ToObject(m_strLastVersion);

                JsonData strVersion = LastVersionData["Version"];
                // The popup appears only when the server Version differs from m_strCurApkVersion
                // and SurelyUpdate is true; a different version with false just continues.
                bool bUpdate = Convert.ToBoolean(LastVersionData["SurelyUpdate"].ToString());
                if ( (strVersion.ToString() != m_strCurApkVersion) && bUpdate == true)
                {
                    Instantiate(Resources.Load("UpdatePopup", typeof(GameObject)) as GameObject);

                    // Destroying this object stops Update, so the scene stays on the popup instead
                    // of loading scene 1.
                    Destroy(gameObject);
                    return;

                }
            }
            catch( Exception Error )
            {
                // Malformed JSON or missing keys are logged, and startup continues to scene 1.
                Debug.Log("Error" + Error);
            }
       
        }
        System.GC.Collect();
        Application.LoadLevel(1);
    }
}
