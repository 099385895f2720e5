using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class OfflineGoldTests : IClassFixture<GameServer>
{
    readonly GameServer m_Server;

    public OfflineGoldTests(GameServer server)
    {
        m_Server = server;
    }

    /// <summary>
    /// Plays once, quits, then sets the saved time RewardGold reads to that many minutes before now
    /// (field by field, as RewardGold counts) and starts again.
    /// </summary>
    static void ComeBackAfter(int iMinutes)
    {
        World.Start();
        Assert.Null(World.Find("BonusGold"));
        World.Do("quit");
        // Clear of a minute's turn, so the game reads the same minute.
        while (DateTime.Now.Second > 55)
            Thread.Sleep(200);
        DateTime now = DateTime.Now;
        PlayerPrefs.SetInt("Year", now.Year);
        PlayerPrefs.SetInt("Month", now.Month);
        PlayerPrefs.SetInt("day", now.Day);
        PlayerPrefs.SetInt("Hour", now.Hour);
        PlayerPrefs.SetInt("Minute", now.Minute - iMinutes);
        World.Start(World.DataDir);
    }

    static double StageGold { get { return SingletonMonoBehaviour<GameMgr>.Instance.GetCurrentStageGold(); } }

    [Fact]
    public void AfterTenMinutesAwayTheBonusGoldButtonPaysGoldOnce()
    {
        ComeBackAfter(10);
        Assert.NotNull(World.Find("BonusGold"));
        World.Do("click BonusGold", "wait 3");
        Assert.Null(World.Find("BonusGold"));
        Assert.Equal(Math.Ceiling(StageGold * 10 * 0.25 / 10), World.Data.Gold, 6);
        World.AssertClean();
    }

    // Up to a day 0.025 stage gold a minute, past it 0.015, at most three days (4320 minutes);
    // under two minutes no button.
    [Theory]
    [InlineData(1, 0, 0)]
    [InlineData(2000, 2000, 0.015)]
    [InlineData(10000, 4320, 0.015)]
    public void OfflineGoldRateDropsAfterADayAndStopsAtThreeDays(int iAway, int iPaidMinutes, double dRate)
    {
        ComeBackAfter(iAway);
        Assert.Equal(iPaidMinutes > 0, World.Find("BonusGold") != null);
        if (iPaidMinutes > 0)
            World.Do("click BonusGold", "wait 3");
        Assert.Equal(Math.Ceiling(StageGold * iPaidMinutes * dRate), World.Data.Gold, 6);
        World.AssertClean();
    }

    // A first start ended with no quit saves BeginGame but no time: the next start counts from
    // year 0 and pays the three-day cap.
    [Fact]
    public void StartAfterAFirstSessionThatSavedNoTimePaysTheCap()
    {
        World.Start();
        World.Start(World.DataDir);
        Assert.Equal(0, PlayerPrefs.GetInt("Month"));
        World.Do("click BonusGold", "wait 3");
        Assert.Equal(Math.Ceiling(StageGold * 4320 * 0.015), World.Data.Gold, 6);
        World.AssertClean();
    }

    // A clock set back flags the device; offline the button then asks for the internet.
    [Fact]
    public void ClockSetBackAsksForInternetInsteadOfPaying()
    {
        ComeBackAfter(-5);
        Assert.Null(World.Find("BonusGold"));
        World.Restart();
        World.Do("click BonusGold", "wait 0.1");
        Assert.NotNull(World.Find("UI Root/PopupWindow/InternetConnectPopup(Clone)"));
        Assert.Equal(0, World.Data.Gold);
        World.AssertClean();
    }

    /// <summary>
    /// The web site RewardGold asks for the time, on this machine through WebRequest's proxy
    /// setting: it answers one request with that time in its Date header, then stops.
    /// </summary>
    static TcpListener TimeSite(DateTime tNow, int iPort)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, iPort);
        listener.Start();
        Task.Run(() =>
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                StreamReader reader = new StreamReader(client.GetStream());
                while (reader.ReadLine().Length > 0) { }
                byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nDate: " + tNow.ToUniversalTime().ToString("r") + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                client.GetStream().Write(answer, 0, answer.Length);
            }
            listener.Stop();
        });
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        return listener;
    }

    // A device flagged for a clock set back counts by the web site's time: fetched at the start,
    // or at the click when the site did not answer then. Saved late on the 31st, back 20 minutes
    // later on the 1st is 20 minutes.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void FlaggedDeviceOnlineCountsByTheSiteTimeAcrossAMonthEnd(bool bSiteUpAtStart)
    {
        World.Start(null, m_Server.Url);
        World.Do("quit");
        PlayerPrefs.SetInt("TimeHack", 1);
        PlayerPrefs.SetInt("Year", 2026);
        PlayerPrefs.SetInt("Month", 10);
        PlayerPrefs.SetInt("day", 31);
        PlayerPrefs.SetInt("Hour", 23);
        PlayerPrefs.SetInt("Minute", 50);
        DateTime tSite = new DateTime(2026, 11, 1, 0, 10, 0, DateTimeKind.Local);
        IWebProxy proxy = WebRequest.DefaultWebProxy;
        TcpListener site = TimeSite(tSite, 0);
        try
        {
            if (!bSiteUpAtStart)
                site.Stop();
            World.Start(World.DataDir, m_Server.Url);
            site.Stop();
            if (!bSiteUpAtStart)
                TimeSite(tSite, ((IPEndPoint)site.LocalEndpoint).Port);
            Assert.NotNull(World.Find("BonusGold"));
            World.Do("click BonusGold", "wait 3");
        }
        finally
        {
            WebRequest.DefaultWebProxy = proxy;
        }
        Assert.Null(World.Find("UI Root/PopupWindow/InternetConnectPopup(Clone)"));
        Assert.Equal(Math.Ceiling(StageGold * 20 * 0.25 / 10), World.Data.Gold, 6);
        World.AssertClean();
    }
}
