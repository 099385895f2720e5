using UnityEngine;
using Xunit;

public class ShopTests
{
    const string Shop = "UI Root/PopupWindow/ShopMenuPopup(Clone)";

    // The cells of a grid share one name: the player taps the one at that place.
    static GameObject EquipButton(string strGrid, int iCell)
    {
        return World.Find(Shop).transform.FindChild(strGrid).GetChild(iCell).FindChild("EQButton").gameObject;
    }

    static string ItemLabel(string strGrid, int iCell)
    {
        return EquipButton(strGrid, iCell).transform.FindChild("ItemLabel").GetComponent<UILabel>().text;
    }

    static void Click(GameObject obj)
    {
        UnityHost.Send(obj, "OnPress", true);
        UnityHost.Send(obj, "OnPress", false);
        UnityHost.Send(obj, "OnClick");
        UnityHost.Frame();
    }

    static string Sprite(string strPath)
    {
        return World.Find(strPath).GetComponent<UISprite>().spriteName;
    }

    const string Costumes = "Shop_Costume/Controller/CostumeGrid";

    [Fact]
    public void CostumeBoughtWithDiamondsDressesTheHeroAndStaysAfterRestart()
    {
        World.Start();
        World.Data.Diamond = 100;
        World.Do("click ShopMenuOpen", "wait 0.1");
        Assert.Equal("100", ItemLabel(Costumes, 3));

        Click(EquipButton(Costumes, 3));
        Assert.Equal("드라큘라을(를) 구매합니다.", World.Label("UI Root/PopupWindow/Buy_Check_Popup(Clone)/OK_Button/Desc"));
        World.Do("click UI Root/PopupWindow/Buy_Check_Popup(Clone)/OK_Button", "wait 0.1");
        Assert.Equal(0, World.Data.Diamond);
        Assert.Equal("장착", ItemLabel(Costumes, 3));

        Click(EquipButton(Costumes, 3));
        Assert.Equal("Player_3", Sprite("PlayerChar"));
        World.Do("click " + Shop + "/Close", "wait 0.1");
        Assert.Null(World.Find(Shop));

        World.Restart();
        Assert.Equal("Player_3", Sprite("PlayerChar"));
        World.Do("click ShopMenuOpen", "wait 0.1");
        Assert.Equal("장착중", ItemLabel(Costumes, 3));
        Assert.Equal("드라큘라", World.Label(Shop + "/Shop_Costume/Controller/CostumeView/Name"));

        // The starting outfit is owned from the start and can be worn again.
        Click(EquipButton(Costumes, 0));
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

        World.Data.Grade = 100;
        SingletonMonoBehaviour<AchievementBoardMgr>.Instance.AddReincarnationCnt();
        SingletonMonoBehaviour<AchievementBoardMgr>.Instance.AddReincarnationCnt();
        World.Do("wait 0.1");
        Assert.Equal("장착", ItemLabel(Costumes, 1));

        // A second opening builds the tabs again.
        World.Do("key escape", "click ShopMenuOpen", "wait 0.1");
        Assert.Equal("장착", ItemLabel(Costumes, 2));
        World.Do("click " + Shop + "/Shop_Titan", "wait 0.1");
        Click(EquipButton("Shop_Titan/Controller/TitanGrid", 1));
        World.Do("wait 0.1");
        Assert.NotNull(World.Find("UI Root/Titan/TitanObj"));
        Click(EquipButton("Shop_Titan/Controller/TitanGrid", 0));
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

        Click(EquipButton(Costumes, 3));
        Assert.NotNull(World.Find("Buy_Fail_Popup(Clone)"));
        Assert.Null(World.Find("Buy_Check_Popup(Clone)"));
        Assert.Equal(99, World.Data.Diamond);
        Assert.Equal("100", ItemLabel(Costumes, 3));
        World.AssertClean();
    }
}
