/*
 * Drives the shop popup through clicks. Costumes are bought with diamonds after a confirm popup,
 * worn, and kept over restarts. Items unlock by stage and rebirth count, and pets can be equipped
 * and removed. A purchase is refused when diamonds fall short. The helpers build the path to the
 * nth cell's equip button and read its label or a sprite name.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    const string Shop = "UI Root/PopupWindow/ShopMenuPopup(Clone)";

    // The cells of a grid share one name: the player taps the one at that place.
    static string EquipButton(string strCells, int iCell)
    {
        return strCells + "[" + iCell + "]/EQButton";
    }

    static string ItemLabel(string strCells, int iCell)
    {
        return World.Label(EquipButton(strCells, iCell) + "/ItemLabel");
    }

    static string Sprite(string strPath)
    {
        return World.Find(strPath).GetComponent<UISprite>().spriteName;
    }

    const string Costumes = Shop + "/Shop_Costume/Controller/CostumeGrid/ShopItemCostume(Clone)";
    const string Pets = Shop + "/Shop_Titan/Controller/TitanGrid/ShopItemTitan(Clone)";

    [Fact]
    public void CostumeBoughtWithDiamondsDressesTheHeroAndStaysAfterRestart()
    {
        World.Start();
        World.Data.Diamond = 100;
        World.Do("click ShopMenuOpen", "wait 0.1");
        // Before purchase, costume 3's label shows its 100-diamond price.
        Assert.Equal("100", ItemLabel(Costumes, 3));

        World.Do("click " + EquipButton(Costumes, 3));
        Assert.Equal("드라큘라을(를) 구매합니다.", World.Label("UI Root/PopupWindow/Buy_Check_Popup(Clone)/OK_Button/Desc"));
        // Confirming spends exactly 100, leaving 0, and the label switches from the price to the
        // equip text.
        World.Do("click UI Root/PopupWindow/Buy_Check_Popup(Clone)/OK_Button", "wait 0.1");
        Assert.Equal(0, World.Data.Diamond);
        Assert.Equal("장착", ItemLabel(Costumes, 3));

        // A second click on the owned costume wears it, so the hero sprite becomes Player_3.
        World.Do("click " + EquipButton(Costumes, 3));
        Assert.Equal("Player_3", Sprite("PlayerChar"));
        World.Do("click " + Shop + "/Close", "wait 0.1");
        Assert.Null(World.Find(Shop));

        // After the restart the costume is still worn, its cell shows the worn label, and the view
        // names it.
        World.Restart();
        Assert.Equal("Player_3", Sprite("PlayerChar"));
        World.Do("click ShopMenuOpen", "wait 0.1");
        Assert.Equal("장착중", ItemLabel(Costumes, 3));
        Assert.Equal("드라큘라", World.Label(Shop + "/Shop_Costume/Controller/CostumeView/Name"));

        // The starting outfit is owned from the start and can be worn again.
        World.Do("click " + EquipButton(Costumes, 0));
        // Cell 0 needs no purchase to be worn.
        Assert.Equal("Player_0", Sprite("PlayerChar"));
        World.Do("click " + Shop + "/Close", "wait 0.1");
        World.Restart();
        Assert.Equal("Player_0", Sprite("PlayerChar"));
        World.AssertClean();
    }

    [Fact]
    public void ItemsUnlockByStageAndByReincarnationAndThePetCanBeEquipped()
    {
        World.Start();
        World.Do("click ShopMenuOpen", "wait 0.1");
        Assert.Equal("100층 도달", ItemLabel(Costumes, 1));
        Assert.Equal("환생 2회", ItemLabel(Costumes, 2));

        // Grade 100 and two rebirths meet both unlocks; cell 1 updates while the shop is open, but
        // cell 2 only after the shop reopens.
        World.Data.Grade = 100;
        SingletonMonoBehaviour<AchievementBoardMgr>.Instance.AddReincarnationCnt();
        SingletonMonoBehaviour<AchievementBoardMgr>.Instance.AddReincarnationCnt();
        World.Do("wait 0.1");
        Assert.Equal("장착", ItemLabel(Costumes, 1));

        // A second opening builds the tabs again.
        World.Do("key escape", "click ShopMenuOpen", "wait 0.1");
        Assert.Equal("장착", ItemLabel(Costumes, 2));
        World.Do("click " + Shop + "/Shop_Titan", "wait 0.1");
        // Pet cell 1 equips a titan and spawns TitanObj, and cell 0 removes it.
        World.Do("click " + EquipButton(Pets, 1));
        World.Do("wait 0.1");
        Assert.NotNull(World.Find("UI Root/Titan/TitanObj"));
        World.Do("click " + EquipButton(Pets, 0));
        World.Do("wait 0.1");
        Assert.Null(World.Find("UI Root/Titan/TitanObj"));
        World.AssertClean();
    }

    [Fact]
    public void TooFewDiamondsShowsBuyFailAndSpendsNothing()
    {
        World.Start();
        World.Data.Diamond = 99;
        World.Do("click ShopMenuOpen", "wait 0.1");

        // 99 is one short of 100, so the fail popup opens instead of the confirm popup and nothing
        // changes.
        World.Do("click " + EquipButton(Costumes, 3));
        Assert.NotNull(World.Find("Buy_Fail_Popup(Clone)"));
        Assert.Null(World.Find("Buy_Check_Popup(Clone)"));
        Assert.Equal(99, World.Data.Diamond);
        Assert.Equal("100", ItemLabel(Costumes, 3));
        World.AssertClean();
    }
}
