/*
 * Checks hiring and levelling the first savant. His bar hires him for gold, he hits on his own,
 * and the next bar opens. A hold opens the x10 button, which buys levels, and skills unlock at set
 * levels. A restart brings the hired savant back.
 */
using UnityEngine;
using Xunit;

public class SavantTests
{
    // Savant 0 costs ceil(50 * 1.062^L) for level L (50, 54, 57, 60, ...; 711 for levels 1-10)
    // and deals ceil(5 * L * 1.053^L) a second (6 at level 1), one hit a second.
    const string Grid = "UpGradeMenuUI/Menu_Savant/Controller/SavantGrid";
    /// <summary>
    /// Bar matches the first savant bar, and Bar + "[1]" is the one after it.
    /// </summary>
    const string Bar = Grid + "/UpGradeBar_Savant(Clone)";

    static void Hire()
    {
        // Opens the savant tab and clicks the first bar once; with at least 50 gold this hires him
        // at level 1.
        World.Do("click Menu_Savant", "wait 0.1", "click " + Bar + "/UpGradeButton");
    }

    [Fact]
    public void SavantBarHiresASavantWhoDigsOnHisOwnAndOpensTheNextBar()
    {
        World.Start();
        World.Data.Gold = 1000;

        Hire();
        Assert.Equal("1", World.Label(Bar + "/LevelValue"));
        // 1000 - 50 = 950 after the hire.
        Assert.Equal(950, World.Data.Gold);
        Assert.Equal(1, World.CountActive<Savant>());
        Assert.NotNull(World.Find("UI Root/SavantBridge/Savant(Clone)"));
        World.Do("wait 0.1");
        Assert.Equal("명동성당 신보살", World.Label(Bar + "[1]/Name"));
        // After the 0.1 s wait the second bar is present and shows its hire cost.
        Assert.Equal("250", World.Label(Bar + "[1]/UpGradeButton/Cost"));

        // No tap happens during the 2 s wait, so the check covers the savant's hits alone.
        World.Do("wait 2");   // no tap: the savant hits
        Assert.True(World.Data.BP > 0);

        // The hold opens the button bridge; x10 buys the ten levels for 711, and 950 - 711 = 239,
        // taking him to 11.
        World.Do("hold " + Bar + "/UpGradeButton 1", "click " + Bar + "/ButtonBridge/AddButton_0");
        Assert.Equal("11", World.Label(Bar + "/LevelValue"));
        Assert.Equal(239, World.Data.Gold);
        // Level 10 opens his first skill: savants +100 %.
        Assert.NotNull(World.Find(Bar + "/SkillActive(Clone)"));
        Assert.Equal(100, World.Data.GetOptionValue(DataMgr.OPTION_TYPE.SAVANT_DPS));

        // Clicking the portrait opens the info popup with his name and first skill.
        World.Do("click " + Bar + "/Portrait");
        const string Popup = "UI Root/PopupWindow/SavantInfoPopup(Clone)";
        Assert.Equal("고시생 김창식", World.Label(Popup + "/Savant_Name"));
        Assert.Equal("서번트 공격력 100% 증가", World.Label(Popup + "/Savant_Skill_0"));
        World.AssertClean();
    }

    // After the hire (50) the x10 button buys as many of levels 1-10 as the gold covers.
    [Theory]
    [InlineData(762, 11, 1, "AddButton_5")]
    [InlineData(250, 4, 29, "AddButton_8")]   // 54 + 57 + 60
    [InlineData(60, 1, 10, "AddButton_8")]
    public void SavantFastUpgradeBuysAsManyOfTheNextTenLevelsAsGoldCovers(double dGold, int iLevel, double dLeft, string strSprite)
    {
        World.Start();
        // Worked rows: 762 - 50 = 712 covers the full 711 and leaves 1; 250 - 50 = 200 covers 54 +
        // 57 + 60 = 171 and leaves 29 at level 4; 60 - 50 = 10 is short of 54, so the level stays
        // 1.
        World.Data.Gold = dGold;
        Hire();

        World.Do("hold " + Bar + "/UpGradeButton 1");
        Assert.Equal("711", World.Label(Bar + "/ButtonBridge/AddButton_0/CostLabel"));
        // AddButton_8 shows whenever the full ten levels are not affordable, whether some are or
        // none.
        Assert.Equal(strSprite, World.Find(Bar + "/ButtonBridge/AddButton_0").GetComponent<UISprite>().spriteName);
        World.Do("click " + Bar + "/ButtonBridge/AddButton_0");
        Assert.Equal(iLevel.ToString(), World.Label(Bar + "/LevelValue"));
        Assert.Equal(dLeft, World.Data.Gold);
    }

    // Savant 0's seventh skill, at level 800, is savants +200 % as every savant's last one: savants
    // 100 + 100 + 1000 + 200 %, all damage 5 + 15 %.
    [Fact]
    public void SavantZeroAtLevel800HasAllSevenSkills()
    {
        World.Start();
        // 1e40 gold covers every purchase; each hold and AddButton_1 click adds 100 levels, so
        // eight rounds take him from 1 to 801, past the level-800 skill.
        World.Data.Gold = 1e40;
        Hire();
        for (int i = 0; i < 8; i++)
            World.Do("hold " + Bar + "/UpGradeButton 1", "click " + Bar + "/ButtonBridge/AddButton_1");
        Assert.Equal("801", World.Label(Bar + "/LevelValue"));
        // 1400 = 100 + 100 + 1000 + 200.
        Assert.Equal(1400, World.Data.GetOptionValue(DataMgr.OPTION_TYPE.SAVANT_DPS));
        // 20 = 5 + 15.
        Assert.Equal(20, World.Data.GetOptionValue(DataMgr.OPTION_TYPE.ALLDAMAGE_INCREASE));
        World.AssertClean();
    }

    [Fact]
    public void HiredSavantStandsAgainAfterARestartWithTheNextBarOpen()
    {
        World.Start();
        World.Data.Gold = 50;
        Hire();

        World.Restart();
        // The restart spawns the hired savant again, and the grid holds his bar plus the next one.
        Assert.Equal(1, World.CountActive<Savant>());
        World.Do("click Menu_Savant", "wait 0.1");
        Assert.Equal("1", World.Label(Bar + "/LevelValue"));
        Assert.Equal(2, World.Find(Grid).transform.childCount);
        World.AssertClean();
    }
}
