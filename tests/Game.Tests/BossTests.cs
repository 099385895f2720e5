using System.IO;
using UnityEngine;
using Xunit;

public class BossTests
{
    /// <summary>
    /// Ten blocks broken fill the gauge (MaxBP 100) and bring the boss block.
    /// </summary>
    static void ToBoss()
    {
        World.Data.PlayerAtt = 1000;
        Field.Taps(10);
        Assert.Equal(1, World.CountActive<BossBlock>());
    }

    [Fact]
    public void FullGaugeBringsTheBossAndBeatingItRaisesTheStage()
    {
        World.Start();

        ToBoss();
        Assert.Equal(0, World.CountActive<Block>());
        Assert.NotNull(World.Find("BossStageLabel(Clone)"));
        Assert.NotNull(World.Find("UI Root/BP/BP_Grow"));
        Assert.Equal("26", World.Label("HP"));   // 19.625 * 1.36 at stage 1

        World.Do("tap");
        Assert.Equal(2, World.Data.Grade);
        Assert.Equal("2", World.Label("Stage"));
        Assert.Equal(0, World.CountActive<BossBlock>());
        Assert.Equal(10, World.CountActive<Block>());
        Assert.Equal(0f, World.Data.BP);
        Assert.Null(World.Find("UI Root/BP/BP_Grow"));
        World.AssertClean();
    }

    // The gauge drains 100/15 a second while the boss stands.
    [Fact]
    public void BossLeftStandingFifteenSecondsGivesNormalBlocksBack()
    {
        World.Start();
        ToBoss();

        World.Do("wait 14");
        Assert.Equal(1, World.CountActive<BossBlock>());
        World.Do("wait 1.5");
        Assert.Equal(0, World.CountActive<BossBlock>());
        Assert.Equal(10, World.CountActive<Block>());
        Assert.Equal("1", World.Label("Stage"));
        Assert.Equal(0f, World.Data.BP);
        Assert.Null(World.Find("UI Root/BP/BP_Grow"));
    }

    // At the flash after the boss the background changes when the new stage is a fifth one; the
    // new look (BackGround_0 to _7) is kept in PlayerPrefs.
    [Theory]
    [InlineData(4, true)]
    [InlineData(1, false)]
    public void EveryFifthStageChangesTheBackground(int iGrade, bool bChange)
    {
        World.Start();
        World.Data.Grade = iGrade;
        ToBoss();

        World.Do("tap", "wait 1");
        Assert.Equal(iGrade + 1, World.Data.Grade);
        bool bKept = File.ReadAllText(World.DataDir + "PlayerPrefs.json").Contains("\"BackGround\":");
        Assert.Equal(bChange, bKept);
        Assert.Equal("BackGround_" + PlayerPrefs.GetInt("BackGround"), World.Find("UI Root/BackGround").GetComponent<UISprite>().spriteName);
        World.AssertClean();
    }
}
