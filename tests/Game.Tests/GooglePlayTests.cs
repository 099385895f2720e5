/*
 * Logs out and back in from the options popup. The user line loses and then regains the player id,
 * and the LogOut button changes its sprite. While logged out, the leaderboard opens a popup asking
 * for a Google Play sign-in, which its OK button closes.
 */
using UnityEngine;
using Xunit;

public class GooglePlayTests
{
    const string Options = "UI Root/PopupWindow/OptionPopup(Clone)";

    [Fact]
    public void LogOutAndLogInShowTheIdAndTheLeaderboardAsksForSignIn()
    {
        World.Start();
        World.Do("click OptionOpen", "wait 0.1");
        Assert.Equal("ID : player", World.Label(Options + "/UserInfo"));

        World.Do("click " + Options + "/LogOut", "wait 0.1");
        Assert.False(Social.localUser.authenticated);
        Assert.Equal("ID : ", World.Label(Options + "/UserInfo"));
        Assert.Equal("Button_8", World.Find(Options + "/LogOut").GetComponent<UISprite>().spriteName);

        World.Do("click " + Options + "/LeaderBoard");
        Assert.Equal("구글플레이에 로그인 해야합니다.", World.Label("UI Root/PopupWindow/InternetConnectPopup(Clone)/Desc_0"));
        World.Do("click UI Root/PopupWindow/InternetConnectPopup(Clone)/OK_Button");

        World.Do("click " + Options + "/LogIn", "wait 0.1");
        Assert.True(Social.localUser.authenticated);
        Assert.Equal("ID : player", World.Label(Options + "/UserInfo"));
        // The sign-in popup closed by OK does not come back once logged in.
        Assert.Null(World.Find("InternetConnectPopup(Clone)"));
        World.AssertClean();
    }
}
