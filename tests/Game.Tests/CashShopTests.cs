/*
 * Runs the cash shop against the local GameServer fixture. With 50 diamonds, buying gold costs 30
 * and gives 220 times the stage gold, and resetting the skill cool time costs the remaining 20. A
 * pack that answers as paid then credits 300 diamonds and posts the purchase to the server. With
 * 19 diamonds and no paid answer, every button leaves diamonds, gold and popups unchanged.
 */
using UnityEngine;
using Xunit;

public class CashShopTests : IClassFixture<GameServer>
{
    const string Shop = "UpGradeMenuUI/Menu_CashShop/Controller";
    const string Skill = "UI Root/PlayerSkills/PlayerSkill_0";
    readonly GameServer m_Server;

    public CashShopTests(GameServer server)
    {
        m_Server = server;
    }

    static double StageGold { get { return SingletonMonoBehaviour<GameMgr>.Instance.GetCurrentStageGold(); } }

    [Fact]
    public void DiamondsBuyGoldAndResetCoolTimeAndAPaidPackCreditsDiamonds()
    {
        World.Start(null, m_Server.Url);
        World.Data.Diamond = 50;
        World.Data.SetSkillValue(1, 1, 150);
        World.Do("wait 0.1", "click PlayerSkill_0", "wait 3");
        Assert.Equal("296", World.Label(Skill + "/CoolTime"));

        World.Do("click UpGradeMenuUI/Menu_CashShop", "wait 0.1");
        Assert.Equal("골드를 " + World.Data.ConvertFormatString(StageGold * 220) + "만큼 구매", World.Label(Shop + "/BuyGoldBar/Name"));
        World.Do("click " + Shop + "/BuyGoldBar/BuyGold");
        // 50 diamonds less 30 for the gold.
        Assert.Equal(20, World.Data.Diamond);
        Assert.Equal(StageGold * 220, World.Data.Gold, 6);

        World.Do("click " + Shop + "/ResetCoolTime");
        // The remaining 20 diamonds pay for the reset, leaving 0.
        Assert.Equal("0", World.Label("Diamond"));
        Assert.Equal("", World.Label(Skill + "/CoolTime"));
        Assert.Equal(0f, World.Find(Skill + "/SkillCover").GetComponent<UISprite>().fillAmount);

        // The balance is 0 before this pack, so 300 afterwards is exactly the pack's credit.
        GoogleIAB.answerPaidForTest = true;
        World.Do("click " + Shop + "/Dia300", "wait 0.5");
        Assert.Equal("300", World.Label("Diamond"));
        Assert.NotNull(World.Find("UI Root/PopupWindow/ShopPopup(Clone)"));
        Assert.True(m_Server.Answered("POST /PurchaseDataServer.php -> 200"));
        World.AssertClean();
    }

    [Fact]
    public void UnpaidPacksAndTooFewDiamondsChangeNothing()
    {
        World.Start();
        World.Data.Diamond = 19;
        World.Do("click UpGradeMenuUI/Menu_CashShop");
        // 19 diamonds are one short of the 20 the reset costs and short of the 30 for gold.
        foreach (string strButton in new[] { "BuyGoldBar/BuyGold", "ResetCoolTime", "Dia50", "Dia300", "Dia1000" })
            World.Do("click " + Shop + "/" + strButton);
        World.Do("wait 0.1");
        Assert.Equal(19, World.Data.Diamond);
        Assert.Equal(0, World.Data.Gold);
        Assert.Null(World.Find("UI Root/PopupWindow/ShopPopup(Clone)"));
        World.AssertClean();
    }
}
