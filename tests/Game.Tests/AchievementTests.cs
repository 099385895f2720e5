/*
 * Runs the achievement board through the scripted game world. The first test reaches stage 100 and
 * owns 10 relics, then checks three things: the NewLabel badge shows until the achievement menu
 * opens, each cleared entry pays its diamonds only once, and the claims are still done after a
 * restart. The theory drives each counter to one below its threshold and then to the threshold,
 * and checks that the entry and the badge appear only at the threshold. The helpers build paths to
 * one cloned AchievementBar and read or click its RewardButton.
 */
using UnityEngine;
using Xunit;

public class AchievementTests
{
    const string Grid = "UpGradeMenuUI/Menu_Achievement/Controller/AchievementGrid";
    /// <summary>
    /// An index in brackets after this path picks one of the cloned bars, as State and Claim do.
    /// </summary>
    const string Bar = Grid + "/AchievementBar(Clone)";

    static AchievementBoardMgr Board { get { return SingletonMonoBehaviour<AchievementBoardMgr>.Instance; } }

    static string State(int iIndex)
    {
        return World.Label(Bar + "[" + iIndex + "]/RewardButton/StateLabel");
    }

    static void Claim(int iIndex)
    {
        World.Do("click " + Bar + "[" + iIndex + "]/RewardButton");
    }

    static void OwnRelics(int iCount)
    {
        // Counting starts at the relics already owned, so only the missing ones are added; a count
        // at or below the current one adds nothing. Relic i takes the i-th proto info at level 1.
        for (int i = World.Data.GetArtifactCount(); i < iCount; i++)
            World.Data.AddAtifact(new Artifact { m_tInfo = SingletonMonoBehaviour<ArtifactMgr>.Instance.GetArtifactProtoInfo(i), m_iArtifactLevel = 1 });
    }

    // Stage 100 (entry 4, 20 diamonds) and 10 relics (entry 11, 50 diamonds).
    [Fact]
    public void ClearedAchievementsShowNewLabelAndPayDiamondsOnceAlsoAfterRestart()
    {
        World.Start();
        World.Data.Grade = 100;
        OwnRelics(10);
        World.Do("wait 0.1");
        Assert.NotNull(World.Find("NewLabel(Clone)"));

        World.Do("click UpGradeMenuUI/Menu_Achievement", "wait 0.1");
        Assert.Null(World.Find("NewLabel(Clone)"));
        Assert.Equal(14, World.Find(Grid).transform.childCount);
        Assert.Equal("풋내기 모험가", World.Label(Bar + "[4]/Name"));
        Assert.Equal("진행중", State(0));
        Assert.Equal("보상 획득", State(4));
        Assert.Equal("보상 획득", State(11));

        // The second claim of entry 4 pays nothing, and entry 0 is still in progress and pays
        // nothing. The balance is therefore 20 + 50 = 70.
        Claim(4);
        Claim(4);
        Claim(11);
        Claim(0);
        Assert.Equal("70", World.Label("Diamond"));
        Assert.Equal("완료", State(4));

        // The board is reloaded from the saved data. Entries 4 and 11 stay done, and claiming them
        // again leaves the diamonds at 70.
        World.Restart();
        World.Do("click UpGradeMenuUI/Menu_Achievement", "wait 0.1");
        Assert.Null(World.Find("NewLabel(Clone)"));
        Assert.Equal("완료", State(4));
        Assert.Equal("완료", State(11));
        Claim(4);
        Claim(11);
        Assert.Equal("70", World.Label("Diamond"));
        World.AssertClean();
    }

    [Theory]
    [InlineData("touch", 1000, 0)]
    [InlineData("stage", 100, 4)]
    [InlineData("reincarnation", 1, 7)]
    [InlineData("relic points", 100, 9)]
    [InlineData("relics", 10, 11)]
    [InlineData("lucky box", 100, 12)]
    public void AchievementClearsAtItsThresholdNotOneBefore(string strKind, int iThreshold, int iIndex)
    {
        World.Start();
        int iCount = 0;
        // The first pass stops one short of the threshold and expects no clear. iCount carries
        // over, so the second pass adds exactly one more step and expects the clear and the badge.
        foreach (int iGoal in new[] { iThreshold - 1, iThreshold })
        {
            for (; iCount < iGoal; iCount++)
            {
                switch (strKind)
                {
                    case "touch": Board.AddTouchCnt(); break;
                    // The stage is set, not counted, so after the loop Grade equals the goal.
                    case "stage": World.Data.Grade = iCount + 1; break;
                    case "reincarnation": Board.AddReincarnationCnt(); break;
                    case "relic points": Board.AddGetArtifactCnt(1); break;
                    case "relics": OwnRelics(iCount + 1); break;
                    case "lucky box": Board.AddLuckyBoxCnt(); break;
                }
            }
            // The short wait lets the game pick up the new counts before Clear and the badge are
            // checked.
            World.Do("wait 0.1");
            Assert.Equal(iGoal == iThreshold, Board.GetAchievementInfo(iIndex).Clear);
            Assert.Equal(iGoal == iThreshold, World.Find("NewLabel(Clone)") != null);
        }
        World.AssertClean();
    }
}
