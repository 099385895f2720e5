using UnityEngine;
using Xunit;

public class HeroLevelTests
{
    // The hero's bar is the first of HeroGrid. Level L costs ceil(1.71 * (1.068^L - 1) / 0.068):
    // 2, 4, 6, 8, 10, 13, 15, 18, 21, 24, 27 for L = 1 to 11; tap damage is ceil(L * 1.053^L).
    const string Bar = "UpGradeMenuUI/Menu_Hero/Controller/HeroGrid/UpGradeBar_PlayerSkill(Clone)";

    [Fact]
    public void HeroBarBuysLevelsThatRaiseTapDamageAndHoldingItOpensFastUpgrade()
    {
        World.Start();
        Field.Option(DataMgr.OPTION_TYPE.CARITICAL_PROBABILITY, -10);
        World.Do("click Menu_Hero", "wait 0.1");

        World.Do("click " + Bar + "/UpGradeButton");   // no gold
        Assert.Equal("1", World.Label(Bar + "/LevelValue"));
        Assert.Equal("Button_8", World.Find(Bar + "/UpGradeButton").GetComponent<UISprite>().spriteName);

        World.Data.Gold = 100;
        World.Do("click " + Bar + "/UpGradeButton");
        Assert.Equal("2", World.Label(Bar + "/LevelValue"));
        Assert.Equal("98", World.Label("Gold"));
        Assert.Equal("4", World.Label(Bar + "/UpGradeButton/Cost"));
        Assert.Equal(3, World.Data.PlayerAtt);
        World.Do("tap");
        Assert.Equal("17", World.Label("HP"));   // 19.625 - 3

        World.Do("hold " + Bar + "/UpGradeButton 1");
        Assert.Equal("2", World.Label(Bar + "/LevelValue"));   // the click that ends a hold buys nothing
        Assert.Equal("146", World.Label(Bar + "/ButtonBridge/AddButton_0/CostLabel"));   // levels 2-11
        Assert.Equal("300.67K", World.Label(Bar + "/ButtonBridge/AddButton_1/CostLabel"));   // levels 2-101

        World.Do("click " + Bar + "/ButtonBridge/AddButton_0");   // 98 covers levels 2-9: 95
        Assert.Equal("10", World.Label(Bar + "/LevelValue"));
        Assert.Equal(3, World.Data.Gold);
        Assert.Equal(17, World.Data.PlayerAtt);

        World.Do("wait 3.5");   // the bridge hides 3 s after the last click
        Assert.Null(World.Find(Bar + "/ButtonBridge"));
        World.AssertClean();
    }

    // The x10 button shows the sum of the next ten levels' costs (121 from level 1) and buys as
    // many of them as the gold covers.
    [Theory]
    [InlineData(122, 11, 1, "AddButton_4")]
    [InlineData(29, 5, 9, "AddButton_8")]   // 2 + 4 + 6 + 8
    [InlineData(1, 1, 1, "AddButton_8")]
    public void FastUpgradeBuysAsManyOfTheNextTenLevelsAsGoldCovers(double dGold, int iLevel, double dLeft, string strSprite)
    {
        World.Start();
        World.Do("click Menu_Hero", "wait 0.1", "hold " + Bar + "/UpGradeButton 1");
        World.Data.Gold = dGold;
        World.Do("wait 0.1");
        Assert.Equal("121", World.Label(Bar + "/ButtonBridge/AddButton_0/CostLabel"));
        Assert.Equal(strSprite, World.Find(Bar + "/ButtonBridge/AddButton_0").GetComponent<UISprite>().spriteName);

        World.Do("click " + Bar + "/ButtonBridge/AddButton_0");
        Assert.Equal(iLevel.ToString(), World.Label(Bar + "/LevelValue"));
        Assert.Equal(iLevel, World.Data.PlayerLevel);
        Assert.Equal(dLeft, World.Data.Gold);
    }
}
