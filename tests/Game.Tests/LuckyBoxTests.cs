/*
 * Drives the lucky box through the World harness. One test waits on the game clock for a box to
 * appear, clicks it and waits for either kind of reward. The other builds a box item directly for
 * each item index and checks the diamonds, gold, skill and ad popup that index gives. Both start a
 * fresh game and end with World.AssertClean.
 */
using UnityEngine;
using Xunit;

public class LuckyBoxTests
{
    const string AdPopup = "UI Root/ScreenOverPanel/LuckyBoxPopUP(Clone)";

    /// <summary>
    /// Reads the live skill flag from the GameMgr singleton by the enum's integer value, so it
    /// reflects whatever a reward switched on.
    /// </summary>
    static bool SkillActive(GameMgr.SKILL_TYPE eSkill)
    {
        return SingletonMonoBehaviour<GameMgr>.Instance.GetSkillActive((int)eSkill);
    }

    // Offline a box holds only a diamond or a skill buff (items 0 to 4).
    [Fact]
    public void ABoxDriftsInAfterFiveMinutesAndAClickOpensADiamondOrASkillBuff()
    {
        World.Start();
        // The 299 s wait shows no box yet; the 1.1 s that follows crosses the 300 s mark, so the
        // two waits bracket the spawn time.
        World.Do("wait 299");
        Assert.Null(World.Find("LuckyBox(Clone)"));
        World.Do("wait 1.1");
        Assert.NotNull(World.Find("LuckyBox(Clone)/Box"));

        World.Do("click LuckyBox(Clone)");
        Assert.Null(World.Find("LuckyBox(Clone)/Box"));
        Assert.NotNull(World.Find("LuckyBoxItem(Clone)"));
        // The reward is one of two kinds, so the wait ends on whichever arrives first, within 10
        // s.
        World.WaitUntil(() => World.Data.Diamond == 1 || World.Find("SkillTimer(Clone)") != null, 10);
        // A skill buff brings its timer and its controller together and a diamond brings neither,
        // so the two lookups must agree.
        Assert.Equal(World.Find("SkillTimer(Clone)") != null, World.Find("SkillControll(Clone)") != null);
        Assert.Null(World.Find(AdPopup));
        World.AssertClean();
    }

    // Item 6 shows ceil(stage gold * 35) but pays 35 coins of ceil(stage gold): 35 at stage 1.
    [Theory]
    [InlineData(0, 1, 0, GameMgr.SKILL_TYPE.SKILL_NONE)]
    [InlineData(2, 0, 0, GameMgr.SKILL_TYPE.BERSERKER_LUCKY_BOX)]
    [InlineData(5, 0, 5, GameMgr.SKILL_TYPE.SKILL_NONE)]
    [InlineData(6, 0, 35, GameMgr.SKILL_TYPE.SKILL_NONE)]
    [InlineData(7, 0, 0, GameMgr.SKILL_TYPE.HOLY_GRAIL)]
    [InlineData(8, 5, 0, GameMgr.SKILL_TYPE.SKILL_NONE)]
    public void EachBoxItemGivesItsReward(int iItem, int iDiamond, double dGold, GameMgr.SKILL_TYPE eSkill)
    {
        World.Start();
        // As LuckyBox.OnClick makes it.
        GameObject item = Object.Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("LuckyBoxItem")) as GameObject;
        item.GetComponent<LuckyBoxItem>().Index = iItem;
        item.GetComponent<LuckyBoxItem>().Position = new Vector3(0, 200, 0);
        // The sprite turns to LuckyBox_Open once the item opens; the extra 0.1 s lets the popup or
        // skill it triggers appear.
        World.WaitUntil(() => item.GetComponent<UISprite>().spriteName == "LuckyBox_Open", 5);
        World.Do("wait 0.1");

        // Only items 6 and up show the ad popup, and its description must be filled before OK
        // closes it.
        Assert.Equal(iItem >= 6, World.Find(AdPopup) != null);
        if (iItem >= 6)
        {
            Assert.NotEqual("", World.Label(AdPopup + "/RewardDesc"));
            World.Do("click " + AdPopup + "/OK_Button");
            Assert.Null(World.Find(AdPopup));
        }
        // Buff items are checked while the buff still runs, before the 8 s wait.
        if (eSkill != GameMgr.SKILL_TYPE.SKILL_NONE)
        {
            Assert.True(SkillActive(eSkill));
            Assert.NotNull(World.Find("SkillTimer(Clone)"));
        }
        // The 8 s wait lets the reward land; gold is compared to 6 decimals, so item 6 must pay
        // exactly 35.0 at stage 1.
        World.Do("wait 8");
        Assert.Equal(iDiamond, World.Data.Diamond);
        Assert.Equal(dGold, World.Data.Gold, 6);
        World.AssertClean();
    }
}
