using System;
using System.Threading;
using UnityEngine;
using Xunit;

public class OfflineGoldTests
{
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
}
