/*
 * Grants a reward for time spent away from the game. Start destroys the object on the first
 * launch. Otherwise CheckTime takes the current time, from the device clock or, once a time hack
 * has been flagged, from a web server's Date header, and removes the object when less than two
 * minutes have passed since the time stored in preferences. A click runs RewardGoldFuntion, which
 * recomputes the elapsed minutes, caps them at three days and spawns up to nine coins that share
 * the gold. A negative elapsed time sets the TimeHack preference, which forces server time from
 * then on.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Net;

public class RewardGold : MonoBehaviour
{
    /// <summary>
    /// Minutes per year (365 × 1440), month (30 × 1440), day and hour; all elapsed time below is
    /// counted in minutes.
    /// </summary>
    static readonly int g_iRewardYear = 525600;
    static readonly int g_iRewardMonth = 43200;
    static readonly int g_iRewardDay = 1440;
    static readonly int g_iRewardHour = 60;

    /// <summary>
    /// Current time shared by both coroutines: CheckTime sets it, and RewardGoldFuntion reuses it
    /// unless it fetches server time itself.
    /// </summary>
    DateTime Now;
    /// <summary>
    /// True once CheckTime has accepted a time, either the device clock with no hack flag or a
    /// server Date header.
    /// </summary>
    bool m_bInit;

    void Start()
    {
        // A BeginGame value of 0, which is also what an unset key returns, marks a first launch:
        // it gets no reward and sets the key so that later launches continue.
        if(PlayerPrefs.GetInt("BeginGame") == 0)
        {
            PlayerPrefs.SetInt("BeginGame", 1);
            Destroy(gameObject);
            return;
        }
        StartCoroutine(CheckTime());
    }

    IEnumerator CheckTime()
    {
        // Without the hack flag the device clock is accepted; with the flag, only a server time
        // sets m_bInit.
        if(PlayerPrefs.GetInt("TimeHack") == 0)
        {
            Now = System.DateTime.Now;
            m_bInit = true;
        }
        else if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            //시간 체크
            string Url = @"http://www.naver.com";
            HttpWebRequest wReqFirst = (HttpWebRequest)WebRequest.Create(Url);
            yield return wReqFirst;  
            HttpWebResponse wRespFirst = null;
            // A failed request leaves the response null; the device clock is then stored and the
            // coroutine ends before the two-minute check, with m_bInit still false.
            try { wRespFirst = (HttpWebResponse)wReqFirst.GetResponse(); } catch (WebException) { }
            if (wRespFirst == null)
            {
                Now = System.DateTime.Now;
                yield break;
            }
            yield return wReqFirst;
            Now = Convert.ToDateTime(wRespFirst.Headers["Date"].ToString());
            wRespFirst.Close();
            m_bInit = true;
        }
        else
        {
            // When offline with the hack flag set, the device clock is stored but m_bInit stays
            // false, so the object is kept and the click handler must fetch server time.
            Now = System.DateTime.Now;
        }
        if(m_bInit)
        {
            // Each date field is compared on its own, months by their real length in days (a month
            // never saved as January); for example 1 day and 30 minutes later gives 1440 + 30 = 1470.
            int iYear = (Now.Year - PlayerPrefs.GetInt("Year")) * g_iRewardYear;
            int iMonth = (new DateTime(Now.Year, Now.Month, 1) - new DateTime(Now.Year, Math.Max(1, PlayerPrefs.GetInt("Month")), 1)).Days * g_iRewardDay;
            int iDay = (Now.Day - PlayerPrefs.GetInt("day")) * g_iRewardDay;
            int iHour = (Now.Hour - PlayerPrefs.GetInt("Hour")) * g_iRewardHour;
            int iMinute = Now.Minute - PlayerPrefs.GetInt("Minute");

            int iTotalTimeCnt = iYear + iMonth + iDay + iHour + iMinute;
            // Going back in time flags a hack permanently in preferences; since such a total is
            // also below 2, the object is destroyed as well.
            if (iTotalTimeCnt < 0)
            {
                PlayerPrefs.SetInt("TimeHack", 1);
            }
            if (iTotalTimeCnt < 2)
            {
                Destroy(gameObject);
            }
        }
        yield return null;
    }
    /// <summary>
    /// Shows the InternetConnectPopup prefab under PopupWindow, placed in the same way as the
    /// popups opened by CallPopup.
    /// </summary>
    void CreateErrorPopUp()
    {
        GameObject newPopup = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("InternetConnectPopup")) as GameObject;
        GameObject parentTarget = GameObject.Find("PopupWindow").gameObject;
        newPopup.transform.parent = parentTarget.transform;
        newPopup.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        newPopup.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }
    IEnumerator RewardGoldFuntion()
    {
        // Time is fetched again only when CheckTime accepted none and the hack flag is set;
        // without the flag, the device time from CheckTime is used as it is.
        if(m_bInit == false)
        {
            if (PlayerPrefs.GetInt("TimeHack") == 1)
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    //시간 체크
                    string Url = @"http://www.naver.com";
                    HttpWebRequest wReqFirst = (HttpWebRequest)WebRequest.Create(Url);
                    yield return wReqFirst;
                    HttpWebResponse wRespFirst = null;
                    try { wRespFirst = (HttpWebResponse)wReqFirst.GetResponse(); } catch (WebException) { }
                    if (wRespFirst == null)
                    {
                        // With no server time the error popup appears and the coroutine ends
                        // before Destroy, so the object stays and can be clicked again.
                        CreateErrorPopUp();
                        yield break;
                    }
                    yield return wRespFirst;
                    Now = Convert.ToDateTime(wRespFirst.Headers["Date"].ToString());
                    wRespFirst.Close();
                }
                else
                {
                    CreateErrorPopUp();
                    yield break;
                }
            }
        }

        int iYear = (Now.Year - PlayerPrefs.GetInt("Year")) * g_iRewardYear;
        int iMonth = (new DateTime(Now.Year, Now.Month, 1) - new DateTime(Now.Year, Math.Max(1, PlayerPrefs.GetInt("Month")), 1)).Days * g_iRewardDay;
        int iDay = (Now.Day - PlayerPrefs.GetInt("day")) * g_iRewardDay;
        int iHour = (Now.Hour - PlayerPrefs.GetInt("Hour")) * g_iRewardHour;
        int iMinute = Now.Minute - PlayerPrefs.GetInt("Minute");

        int iTotalTimeCnt = iYear + iMonth + iDay + iHour + iMinute;
        if (iTotalTimeCnt < 0)
        {
            PlayerPrefs.SetInt("TimeHack", 1);
        }
        else
        {
            // Elapsed time is capped at three days, 4320 minutes.
            if (iTotalTimeCnt > g_iRewardDay * 3)
            {
                iTotalTimeCnt = g_iRewardDay * 3;
            }
            //보상
            double StageGold = SingletonMonoBehaviour<GameMgr>.Instance.GetCurrentStageGold();
            double GetGold = 0.0;
            // Gold is stage gold × minutes × 0.025 up to one day and × 0.015 beyond it: 600
            // minutes at stage gold 100 gives 1500, and 4320 minutes gives 6480.
            if (iTotalTimeCnt > g_iRewardDay)//24시간이상
            {
                GetGold = StageGold * iTotalTimeCnt * 0.15 / 10;
            }
            else//24시간 이하
            {
                GetGold = StageGold * iTotalTimeCnt * 0.25 / 10;
            }
            GetGold = Math.Ceiling(GetGold);
            //골드를 코인으로 변경
            Vector3 vPos = transform.localPosition;
            // The coin count is the gold in stage-gold units rounded up, at most 9, and each coin
            // carries an equal share: 1500 gold at stage gold 100 gives 9 coins of about 166.7.
            int iCnt = (int)Math.Min(9, Math.Ceiling(GetGold / StageGold));
            GetGold /= iCnt;

            for (int i = 0; i < iCnt; ++i)
            {
                GameObject ObjCoin = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("CurveCoin")) as GameObject;
                ObjCoin.transform.GetComponent<CurveCoin>().Gold = GetGold;
                ObjCoin.transform.GetComponent<CurveCoin>().Position = vPos;
            }
        }
        // This is also reached after a hack is flagged, so a negative elapsed time removes the
        // reward object without spawning coins.
        Destroy(gameObject);
    }

    void OnClick()
    {
        // Started by name, which Unity resolves to the coroutine method of that name.
        StartCoroutine("RewardGoldFuntion");
    }
}
