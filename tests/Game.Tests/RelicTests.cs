/*
 * Checks relics bought with relic points held in World.Data.Artifact. The combine button draws a
 * relic at a price that rises with the relics owned. Each relic's bar levels it for a price
 * starting from its tier, raising tap damage and the relic's own option. The relic drawn is not
 * chosen by the tests, so they read it back by the name on its bar.
 */
using System;
using UnityEngine;
using Xunit;

public class RelicTests
{
    const string Menu = "UpGradeMenuUI/Menu_Artifact";
    const string Grid = Menu + "/Controller/ArtifactGrid";
    /// <summary>
    /// Matches the first relic bar in the grid.
    /// </summary>
    const string Bar = Grid + "/UpGradeBar_Artifact(Clone)";

    [Fact]
    public void RelicPointsBuyARelicItsBarLevelsItAndThePortraitShowsIt()
    {
        World.Start();
        World.Data.Artifact = 50;
        World.Do("click " + Menu, "click CombineButton", "wait 0.1");

        // GetUseArtifactInfo looks up the drawn relic by the name on its bar, so its costs and
        // values can be checked against its info.
        string strName = World.Label(Bar + "/Name");
        Artifact relic = World.Data.GetUseArtifactInfo(strName);
        Assert.Equal("1", World.Label(Bar + "/LevelValue"));
        // Buying the first relic cost 1 of the 50 points.
        Assert.Equal(49, World.Data.Artifact);
        // The level cost is read off the label rather than computed, and it must parse as an
        // integer.
        int iCost = int.Parse(World.Label(Bar + "/UpGradeButton/Cost"));

        World.Do("click " + Bar + "/UpGradeButton");
        Assert.Equal("2", World.Label(Bar + "/LevelValue"));
        Assert.Equal(49 - iCost, World.Data.Artifact);
        // At level 2 tap damage is twice the base, and the relic's own option has gained one
        // increase on top of its base.
        Assert.Equal(relic.m_tInfo.m_iBaseTapDamage * 2 + "%", World.Label(Bar + "/CurrentValue"));
        Assert.Equal(relic.m_tInfo.m_iBaseTapDamage * 2, World.Data.GetOptionValue(DataMgr.OPTION_TYPE.TAP_DAMAGE));
        Assert.Equal(relic.m_tInfo.m_iBaseOptionValue + relic.m_tInfo.m_iIncreaseValue, World.Data.GetOptionValue(relic.m_tInfo.m_eOptionType));

        World.Do("click " + Bar + "/Portrait", "wait 0.1");
        Assert.Equal(strName, World.Label("UI Root/PopupWindow/ArtifactPopup(Clone)/Artifact_Name"));
        // The popup shows the level reached.
        Assert.Equal("Artifact Levels : 2", World.Label("UI Root/PopupWindow/ArtifactPopup(Clone)/ArtifactLevel"));
        World.AssertClean();
    }

    // Cost with n relics owned: (int)(2n + 2 * 1.8^(n-1)), so 1, 4, 7.
    [Fact]
    public void CombineCostGrowsWithRelicsOwnedAndTooFewPointsBuyNothing()
    {
        World.Start();
        World.Data.Artifact = 11;
        World.Do("click " + Menu, "wait 0.1");
        // With no relic owned, 2 * 1.8^-1 is 1.11, which is cut to 1.
        Assert.Equal("1", World.Label(Grid + "/CombineBar/CombineButton/Cost"));

        World.Do("click CombineButton");
        Assert.Equal(10, World.Data.Artifact);
        Assert.Equal("4", World.Label(Grid + "/CombineBar/CombineButton/Cost"));
        World.Do("click CombineButton");
        Assert.Equal(6, World.Data.Artifact);
        Assert.Equal("7", World.Label(Grid + "/CombineBar/CombineButton/Cost"));

        // 6 points are short of the price of 7, so the third click buys nothing; the grid's
        // children are the combine bar plus one bar per relic.
        World.Do("click CombineButton", "wait 0.1");
        Assert.Equal(6, World.Data.Artifact);
        Assert.Equal(2, World.Data.GetArtifactCount());
        Assert.Equal(2, World.Find(Grid).transform.childCount - 1);
        World.AssertClean();
    }

    // With all 20 relics owned, combining takes no points.
    [Fact]
    public void CombineWithEveryRelicOwnedKeepsThePoints()
    {
        World.Start();
        // Two billion points pay for all 20 combines and still fit in an int.
        World.Data.Artifact = 2000000000;
        World.Do("click " + Menu, "wait 0.1");
        for (int i = 0; i < 20; i++)
            World.Do("click CombineButton");
        Assert.Equal(20, World.Data.GetArtifactCount());
        int iLeft = World.Data.Artifact;

        // A 21st click leaves both the points and the count unchanged.
        World.Do("click CombineButton", "wait 0.1");
        Assert.Equal(iLeft, World.Data.Artifact);
        Assert.Equal(20, World.Data.GetArtifactCount());
        World.AssertClean();
    }

    // The price starts at the tier and is multiplied by 2.2 (cut to int) per level, the same after
    // a restart; at the top level the bar shows MAX and takes nothing.
    [Fact]
    public void RelicLevelPriceGrowsByTwoPointTwoKeepsAfterRestartAndStopsAtMax()
    {
        World.Start();
        World.Data.Artifact = 1;
        World.Do("click " + Menu, "click CombineButton", "wait 0.1");
        Artifact relic = World.Data.GetUseArtifactInfo(World.Label(Bar + "/Name"));
        // Computed in float and cut to int; a tier of 2 gives (int)4.4 = 4.
        int iCost = (int)(relic.m_tInfo.m_iTier * 2.2f);
        Assert.Equal(iCost.ToString(), World.Label(Bar + "/UpGradeButton/Cost"));

        // One point short: the level stays 1 and nothing is spent.
        World.Data.Artifact = iCost - 1;
        World.Do("click " + Bar + "/UpGradeButton");
        Assert.Equal("1", World.Label(Bar + "/LevelValue"));
        Assert.Equal(iCost - 1, World.Data.Artifact);

        World.Data.Artifact = 2000000000;
        World.Do("click " + Bar + "/UpGradeButton");
        Assert.Equal(2000000000 - iCost, World.Data.Artifact);
        // Each price is the last price times 2.2, cut again, so 4 becomes (int)8.8 = 8.
        iCost = (int)(iCost * 2.2f);
        Assert.Equal(iCost.ToString(), World.Label(Bar + "/UpGradeButton/Cost"));

        // After the restart, the level and the next price must match the values before it.
        World.Restart();
        World.Do("click " + Menu, "wait 0.1");
        Assert.Equal("2", World.Label(Bar + "/LevelValue"));
        Assert.Equal(iCost.ToString(), World.Label(Bar + "/UpGradeButton/Cost"));

        // The loop makes m_iMaxLevel - 2 clicks, one per level from 2.
        for (int i = 2; i < relic.m_tInfo.m_iMaxLevel; i++)
            World.Do("click " + Bar + "/UpGradeButton");
        Assert.Equal(relic.m_tInfo.m_iMaxLevel.ToString(), World.Label(Bar + "/LevelValue"));
        Assert.Equal("MAX", World.Label(Bar + "/UpGradeButton/Cost"));
        int iLeft = World.Data.Artifact;
        // At MAX a click spends nothing.
        World.Do("click " + Bar + "/UpGradeButton");
        Assert.Equal(iLeft, World.Data.Artifact);
        World.AssertClean();
    }
}
