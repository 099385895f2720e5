/*
 * Equips pets the way the shop does and checks their skills: the cat's gold chest, the totem's
 * timed tap-damage buff, and option bonuses of three other pets that last only between SkillEnable
 * and SkillDisable messages. Equip returns the TitanBase on the spawned TitanObj, so tests can
 * drive it or read its skill state.
 */
using UnityEngine;
using Xunit;

public class PetTests
{
    // As the shop's equip button does (ShopItemEquipButton.OnClick).
    static TitanBase Equip(int iPet)
    {
        ShopItemInfo info = null;
        // info is filled by reference with the pet's shop data; SetItem then records it as the
        // equipped titan, and the 0.1 s wait lets TitanObj spawn.
        SingletonMonoBehaviour<ShopMgr>.Instance.GetItemProtoInfo(ref info, SHOP_ITEM_TYPE.ITEM_TITAN, iPet);
        SingletonMonoBehaviour<ShopMgr>.Instance.ChangePet(iPet, 0);
        World.Data.SetItem(SHOP_ITEM_TYPE.ITEM_TITAN, info, 0);
        World.Do("wait 0.1");
        return World.Find("UI Root/Titan/TitanObj").GetComponent<TitanBase>();
    }

    [Fact]
    public void CatDropsAGoldChestAndTotemBuffRaisesTapDamageOnItsTimerWhileItLasts()
    {
        World.Start();
        TitanBase cat = Equip(2);
        Assert.IsType<TitanCat>(cat);
        // SkillEnable is sent directly rather than waiting for the cat's own timer.
        UnityHost.Send(cat.gameObject, "SkillEnable");
        World.Do("wait 0.1");
        Assert.NotNull(World.Find("TitanGoldChest(Clone)"));
        // The chest pays gold or diamonds and then disappears.
        World.WaitUntil(() => World.Data.Gold > 0 || World.Data.Diamond > 0, 10);
        Assert.Null(World.Find("TitanGoldChest(Clone)"));

        // A savant's DPS of 100 makes the totem's 4 % of it worth 4 tap damage.
        World.Data.SavantUpGrade(0, 1, 100, 0);
        TitanBase totem = Equip(1);
        double dBefore = SingletonMonoBehaviour<GameMgr>.Instance.CombinePlayerAtt();
        // The totem's skill turns on by itself; WaitUntil returns the seconds taken, which must
        // fall between 119 and 180.
        float fWaited = World.WaitUntil(() => totem.SKILL_ACTIVE, 181);
        Assert.InRange(fWaited, 119, 180);
        Assert.NotNull(World.Find("SkillTimer(Clone)"));
        // Tap damage rises by 4 % of the 100 DPS, so exactly 4.
        Assert.Equal(dBefore + 4, SingletonMonoBehaviour<GameMgr>.Instance.CombinePlayerAtt(), 6);

        // The buff still holds at 9.8 s and has ended by 10.1 s, so it lasts about 10 s, and tap
        // damage returns to its earlier value.
        World.Do("wait 9.8");
        Assert.True(totem.SKILL_ACTIVE);
        World.Do("wait 0.3");
        Assert.False(totem.SKILL_ACTIVE);
        Assert.Equal(dBefore, SingletonMonoBehaviour<GameMgr>.Instance.CombinePlayerAtt(), 6);
        World.AssertClean();
    }

    [Theory]
    [InlineData(3, DataMgr.OPTION_TYPE.SAVANT_DPS, 50)]
    [InlineData(5, DataMgr.OPTION_TYPE.CRITACAL_DAMAGE, 20)]
    [InlineData(6, DataMgr.OPTION_TYPE.CARITICAL_PROBABILITY, 10)]
    public void PetBuffAddsToItsOptionOnlyWhileActive(int iPet, DataMgr.OPTION_TYPE eOption, int iValue)
    {
        World.Start();
        TitanBase pet = Equip(iPet);
        // Each option starts at 0 on a fresh game, so the whole value checked next comes from the
        // pet.
        Assert.Equal(0, World.Data.GetOptionValue(eOption));
        UnityHost.Send(pet.gameObject, "SkillEnable");
        Assert.Equal(iValue, World.Data.GetOptionValue(eOption));
        UnityHost.Send(pet.gameObject, "SkillDisable");
        Assert.Equal(0, World.Data.GetOptionValue(eOption));
        World.AssertClean();
    }
}
