using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DigTests
{
    // A grade-1 block has 12.5 * 1.57 = 19.625 HP; the new hero hits for 2.
    [Fact]
    public void TapHitsTheFrontBlockAndItsCoinsFlyIntoGold()
    {
        World.Start();

        World.Do("tap");
        Assert.Contains(World.Label("HP"), new[] { "18", "17" });   // 2, or 3 on a critical hit
        Assert.Contains(Field.Fonts().Single(), new[] { "2", "3" });
        Assert.True(World.Data.BP > 0);
        Assert.Equal(World.Data.BP / 100f, World.Find("UI Root/BP/BP_Bar").GetComponent<UISprite>().fillAmount);

        for (int i = 0; i < 20 && World.CountActive<Block>() == 10; i++)
            Field.Taps(1);
        Assert.Equal(9, World.CountActive<Block>());
        Assert.Equal(10f, World.Data.BP);
        Assert.True(World.CountActive<Coin>() + World.CountActive<GoldChest>() > 0);

        World.Do("wait 10");
        Assert.Equal(0, World.CountActive<Coin>() + World.CountActive<GoldChest>() + World.CountActive<CurveCoin>());
        Assert.True(World.Data.Gold > 0 || World.Data.Diamond > 0);   // a chest may hold a diamond
        Assert.Equal(World.Data.ConvertFormatString(World.Data.Gold), World.Label("Gold"));
        World.AssertClean();
    }

    [Theory]
    [InlineData(110, "3", 17, 1.8f)]   // every roll critical: 150 %, drawn larger
    [InlineData(-10, "2", 18, 1f)]     // no roll critical
    public void TapShowsItsDamageNumberCriticalOrPlain(int iChance, string strDamage, int iHP, float fScale)
    {
        World.Start();
        Field.Option(DataMgr.OPTION_TYPE.CARITICAL_PROBABILITY, iChance);

        World.Do("tap");

        DamageFont font = World.Active<DamageFont>().Single();
        Assert.Equal(strDamage, font.GetComponent<UILabel>().text);
        Assert.Equal(fScale, font.transform.localScale.x);
        Assert.Equal(iHP.ToString(), World.Label("HP"));
    }

    [Fact]
    public void TapsWithinSixHundredthsOfASecondCountOnce()
    {
        World.Start();
        Field.Option(DataMgr.OPTION_TYPE.CARITICAL_PROBABILITY, -10);

        World.Do("tap", "tap");
        Assert.Equal("18", World.Label("HP"));
        World.Do("wait 0.05", "tap");
        Assert.Equal("16", World.Label("HP"));
    }

    // The chest roll is Range(0, 100) > 3 + CHEST_GOLD / 100.
    [Theory]
    [InlineData(-400, false)]
    [InlineData(10000, true)]
    public void BrokenBlockDropsCoinsOrAChestByTheChestChance(int iChestGold, bool bChest)
    {
        World.Start();
        Field.Option(DataMgr.OPTION_TYPE.CHEST_GOLD, iChestGold);
        World.Data.PlayerAtt = 100;

        World.Do("tap");
        int iCoins = World.CountActive<Coin>();
        Assert.Equal(bChest ? 1 : 0, World.CountActive<GoldChest>());
        if (bChest)
            Assert.Equal(0, iCoins);
        else
            Assert.InRange(iCoins, 3, 4);

        World.Do("wait 10");
        // Stage gold 19.625 * 0.024575 is split over the coins and rounded up: 1 a coin; a chest
        // pays 7 to 10 coins of the whole stage gold, or a diamond.
        if (bChest)
            Assert.True(World.Data.Gold > 0 || World.Data.Diamond == 1);
        else
            Assert.Equal(iCoins, World.Data.Gold);
        World.AssertClean();
    }
}

/// <summary>
/// Shared by the dig, boss, hero level, skill and savant tests.
/// </summary>
static class Field
{
    /// <summary>
    /// The texts of the damage numbers on screen.
    /// </summary>
    public static List<string> Fonts()
    {
        return World.Active<DamageFont>().Select(f => f.GetComponent<UILabel>().text).ToList();
    }

    /// <summary>
    /// Taps, each far enough from the last (and from a broken block's pause) to count.
    /// </summary>
    public static void Taps(int iCount)
    {
        for (int i = 0; i < iCount; i++)
            World.Do("tap", "wait 0.15");
    }

    /// <summary>
    /// Owns relic _iNumber at its first level.
    /// </summary>
    public static void Relic(int iNumber)
    {
        ArtifactInfo info = ArtifactMgr.Instance.GetArtifactProtoInfo(iNumber);
        World.Data.AddAtifact(new Artifact { m_tInfo = info, m_iArtifactLevel = 1, m_iCurrntValue = info.m_iBaseOptionValue });
    }

    /// <summary>
    /// Adds _iValue to an option, through a relic of no other effect.
    /// </summary>
    public static void Option(DataMgr.OPTION_TYPE eType, int iValue)
    {
        ArtifactInfo info = new ArtifactInfo { m_strName = "test " + eType, m_eOptionType = eType };
        World.Data.AddAtifact(new Artifact { m_tInfo = info, m_iArtifactLevel = 1, m_iCurrntValue = iValue });
    }
}
