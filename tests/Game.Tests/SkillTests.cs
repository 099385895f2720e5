using System.Linq;
using UnityEngine;
using Xunit;

public class SkillTests
{
    const string Grid = "UpGradeMenuUI/Menu_Hero/Controller/HeroGrid";

    static bool Active(int iSkill)
    {
        return GameMgr.Instance.GetSkillActive(iSkill);
    }

    /// <summary>
    /// Skill _iSkill (0-5) opened at level 1 with its first value, as its bar (iSkill + 1) does.
    /// </summary>
    static void Open(int iSkill, double dValue)
    {
        World.Data.SetSkillValue(iSkill + 1, 1, dValue);
        World.Do("wait 0.1");
    }

    // Bars 1-6 of the hero menu open the six skills; their buttons (PlayerSkill_0-5) show and fire.
    [Fact]
    public void SkillBarsOpenTheSixSkillsAndEachButtonFires()
    {
        World.Start();
        World.Data.Gold = 1e16;
        World.Do("click Menu_Hero", "wait 0.1");
        Assert.Null(World.Find("UI Root/PlayerSkills/PlayerSkill_0"));
        for (int i = 1; i <= 6; i++)
        {
            string strBar = Grid + "/UpGradeBar_PlayerSkill(Clone)[" + i + "]";
            World.Do("click " + strBar + "/UpGradeButton");
            Assert.Equal("1", World.Label(strBar + "/LevelValue"));
        }

        for (int i = 0; i < 6; i++)
        {
            World.Do("click UI Root/PlayerSkills/PlayerSkill_" + i);
            Assert.True(Active(i));
        }
        World.Do("wait 0.5");
        Assert.Equal(1, World.CountActive<InfinitySpade>());
        Assert.NotNull(World.Find("UI Root/DarkEffect"));

        World.Do("wait 3");   // storm strike landed and its 2 s are over; the others last 15-20 s
        Assert.True(World.CountActive<Block>() < 10);
        Assert.False(Active(0));
        Assert.Equal("296", World.Label("UI Root/PlayerSkills/PlayerSkill_0/CoolTime"));
        World.Do("click UI Root/PlayerSkills/PlayerSkill_0");
        Assert.False(Active(0));
        Assert.True(Active(1) && Active(2) && Active(3) && Active(4) && Active(5));
        World.AssertClean();
    }

    // Storm strike: 300 s; relic 15 shortens it by its value, 5 %.
    [Theory]
    [InlineData(false, 300, "296")]
    [InlineData(true, 285, "281")]
    public void SkillCoolsDownForItsTimeThenFiresAgain(bool bRelic, int iCoolTime, string strLabel)
    {
        World.Start();
        if (bRelic)
            Field.Relic(15);
        Open(0, 150);
        const string Skill = "UI Root/PlayerSkills/PlayerSkill_0";

        World.Do("click " + Skill, "wait 3.5");
        Assert.Equal(strLabel, World.Label(Skill + "/CoolTime"));
        World.Do("click " + Skill);
        Assert.False(Active(0));

        World.Do("wait " + (iCoolTime - 5));
        Assert.Equal(1f, World.Find(Skill + "/SkillCover").GetComponent<UISprite>().fillAmount);
        World.Do("wait 2");
        Assert.Equal(0f, World.Find(Skill + "/SkillCover").GetComponent<UISprite>().fillAmount);
        Assert.Equal("", World.Label(Skill + "/CoolTime"));
        World.Do("click " + Skill);
        Assert.True(Active(0));
    }

    // The hero leaps and lands on the block for 150 times the tap (2); relic 13 multiplies that
    // by its value, 10. Taps wait while he is in the air.
    [Theory]
    [InlineData(false, "300")]
    [InlineData(true, "3.00K")]
    public void StormStrikeDropsTheHeroOnTheBlock(bool bRelic, string strDamage)
    {
        World.Start();
        if (bRelic)
            Field.Relic(13);
        Open(0, 150);

        World.Do("click UI Root/PlayerSkills/PlayerSkill_0", "tap");
        Assert.Equal("20", World.Label("HP"));
        Assert.Empty(Field.Fonts());

        World.Do("wait 2");
        Assert.Equal(strDamage, Field.Fonts().Single());
        Assert.Equal(9, World.CountActive<Block>());
        Assert.Equal(24f, World.Find("PlayerChar").transform.localPosition.y);
        World.AssertClean();
    }

    // Ten spades a second fall and hit for the tap damage for 15 s; relic 11 adds its value in
    // seconds, 2.
    [Theory]
    [InlineData(false, 15)]
    [InlineData(true, 17)]
    public void InfinitySpadeRainsSpadesForItsUseTime(bool bRelic, int iSeconds)
    {
        World.Start();
        if (bRelic)
            Field.Relic(11);
        Open(1, 10);

        World.Do("click UI Root/PlayerSkills/PlayerSkill_1", "wait 1");
        Assert.True(World.Data.BP > 0);
        Assert.NotNull(World.Find("FlySword(Clone)"));
        World.Do("wait " + (iSeconds - 1.5));
        Assert.Equal(1, World.CountActive<InfinitySpade>());
        Assert.NotNull(World.Find("UI Root/DarkEffect"));
        World.Do("wait 1");
        Assert.Equal(0, World.CountActive<InfinitySpade>());
        Assert.Null(World.Find("UI Root/DarkEffect"));
    }

    // Work song divides the savants' attack delay by 1 + 150 %; relic 19 adds its value, 10.
    [Theory]
    [InlineData(false, 2.5)]
    [InlineData(true, 2.6)]
    public void WorkSongSpeedsUpTheSavantsWhileItLasts(bool bRelic, double dFactor)
    {
        World.Start();
        if (bRelic)
            Field.Relic(19);
        World.Data.SavantUpGrade(0, 1, 6, 6);
        Open(3, 150);
        Savant savant = World.Data.GetSavantContainer()[0];

        World.Do("click UI Root/PlayerSkills/PlayerSkill_3");
        Assert.Equal(1 / dFactor, savant.AttackDelay, 5);
        World.Do("wait 15.5");
        Assert.Equal(1f, savant.AttackDelay);
        World.AssertClean();
    }

    // No critical hits here: a tap deals 2.
    [Theory]
    [InlineData(4, 170, "3", 17, 0)]   // berserker: 170 % of the tap, 3.4
    [InlineData(5, 20, "2", 18, 1)]    // holy grail: one or two coins on every tap
    public void ActiveSkillChangesWhatATapGives(int iSkill, double dValue, string strDamage, int iHP, int iCoins)
    {
        World.Start();
        Field.Option(DataMgr.OPTION_TYPE.CARITICAL_PROBABILITY, -10);
        Open(iSkill, dValue);

        World.Do("click UI Root/PlayerSkills/PlayerSkill_" + iSkill, "tap");
        Assert.Equal(strDamage, Field.Fonts().Single());
        Assert.Equal(iHP.ToString(), World.Label("HP"));
        Assert.InRange(World.CountActive<Coin>(), iCoins, iCoins * 2);
    }
}
