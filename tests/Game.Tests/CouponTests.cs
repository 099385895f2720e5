/*
 * Types a coupon code into the options popup and submits it to the GameServer fixture. A known
 * code is answered 200 with 100 and pays 100 diamonds with a popup. An unknown one is answered
 * NoData, pays nothing and opens no popup.
 */
using Xunit;

public class CouponTests : IClassFixture<GameServer>
{
    readonly GameServer m_Server;

    public CouponTests(GameServer server)
    {
        m_Server = server;
    }

    [Fact]
    public void CouponTypedInTheOptionsPaysItsDiamonds()
    {
        World.Start(null, m_Server.Url);
        // The one-second wait gives the server answer time to arrive before the diamonds are
        // checked.
        World.Do("click OptionOpen", "wait 0.1", "type CouponLabel WELCOME100", "click CouponCheck", "wait 1");

        Assert.True(m_Server.Answered("POST /ProjectGMCouponCheckTest.php -> 200 100"));
        Assert.Equal(100, World.Data.Diamond);
        Assert.Equal("100", World.Label("Diamond"));
        Assert.Equal("다이아 100개를 지급해드렸습니다.", World.Label("UI Root/PopupWindow/CouponPopup(Clone)/Desc_0"));
        World.AssertClean();
    }

    [Fact]
    public void UnknownCouponPaysNothing()
    {
        World.Start(null, m_Server.Url);
        World.Do("click OptionOpen", "wait 0.1", "type CouponLabel NOSUCHCODE", "click CouponCheck", "wait 1");

        Assert.True(m_Server.Answered("POST /ProjectGMCouponCheckTest.php -> 200 NoData"));
        Assert.Equal(0, World.Data.Diamond);
        Assert.Null(World.Find("CouponPopup(Clone)"));
        World.AssertClean();
    }
}
