/*
 * Checks rebirth from hero bar 7. It reads the popup's relic point breakdown for a set hero level
 * and stage. It then follows the flying icons that deliver the points, checks what rebirth resets
 * and keeps, and checks that a restart does not pay the points twice.
 */
using UnityEngine;
using Xunit;

public class ReincarnationTests
{
    const string Popup = "UI Root/PopupWindow/ReincarnationPopup(Clone)";

    // Points: hero (600 - 300) / 100 = 3; stage (250 - 85) / 12 = 13, times 1.2 cut to int for each
    // full 100 grades: 15, 18; savants none. 21 points come as 10 flying relic icons.
    [Fact]
    public void AtHeroLevel600RebirthGivesRelicPointsKeepsDiamondsAndRelics()
    {
        World.Start();
        // One point buys a first relic and brings Artifact to 0, so the 21 checked later are the
        // rebirth's points alone.
        World.Data.Artifact = 1;
        World.Do("click UpGradeMenuUI/Menu_Artifact", "click CombineButton");
        World.Data.Diamond = 7;
        World.Data.Gold = 1000;
        World.Data.Grade = 250;
        World.Data.PlayerLevel = 600;
        World.Do("click UpGradeMenuUI/Menu_Hero", "wait 0.1");

        World.Do("click UpGradeMenuUI/Menu_Hero/Controller/HeroGrid/UpGradeBar_PlayerSkill(Clone)[7]/UpGradeButton", "wait 0.1");
        Assert.Equal("3", World.Label(Popup + "/HeroLevel_Value"));
        Assert.Equal("18", World.Label(Popup + "/StageClear_Value"));
        Assert.Equal("0", World.Label(Popup + "/SavantLevel_Value"));
        Assert.Equal("21", World.Label(Popup + "/Total_Value"));

        World.Do("click " + Popup + "/OK_Button", "wait 3.5");
        // 3.5 s after OK the 10 icons are in flight; waiting until none is active lets them all
        // land before the total is read.
        Assert.Equal(10, World.CountActive<ArtifactObj>());
        World.WaitUntil(() => World.CountActive<ArtifactObj>() == 0, 5);
        Assert.Equal(21, World.Data.Artifact);
        Assert.Equal("1", World.Label("Stage"));
        Assert.Equal("0", World.Label("Gold"));
        Assert.Equal("7", World.Label("Diamond"));
        Assert.Equal(1, World.Data.PlayerLevel);
        // The relic bought before rebirth is kept.
        Assert.Equal(1, World.Data.GetArtifactCount());

        // The points arrive once.
        World.Restart();
        // No icons fly again after the restart, and the total stays 21.
        Assert.Equal(0, World.CountActive<ArtifactObj>());
        Assert.Equal(21, World.Data.Artifact);
        World.AssertClean();
    }
}
