/*
 * Checks menu navigation through simulated clicks and Escape presses. Upgrade tabs replace one
 * another and close on a second click. Escape closes an open popup or, with none open, shows the
 * quit window. A fresh load of scene 0 checks the loading screen's tip on a later start.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TabsOpenOneAtATimeAndEscapeClosesAPopupOrOpensTheQuitWindow()
    {
        World.Start();
        World.Do("click Menu_Hero");
        Assert.NotNull(World.Find("UpGradeMenuUI/Menu_Hero/Controller"));
        // Opening another tab removes the hero tab's Controller, and clicking the open tab again
        // closes it.
        World.Do("click Menu_Savant");
        Assert.Null(World.Find("UpGradeMenuUI/Menu_Hero/Controller"));
        Assert.NotNull(World.Find("UpGradeMenuUI/Menu_Savant/Controller"));
        World.Do("click Menu_Savant");
        Assert.Null(World.Find("UpGradeMenuUI/Menu_Savant/Controller"));

        // Escape with the shop open closes only the shop; the quit window stays away because a
        // popup was up.
        World.Do("click ShopMenuOpen", "wait 0.1", "key escape");
        Assert.Null(World.Find("UI Root/PopupWindow/ShopMenuPopup(Clone)"));
        Assert.Null(World.Find("EndGame/PopUP"));

        // The options raise the popup flag on their own; their close button clears it.
        World.Do("click OptionOpen", "wait 0.1", "click UI Root/PopupWindow/OptionPopup(Clone)/Close", "key escape");
        Assert.Null(World.Find("UI Root/PopupWindow/OptionPopup(Clone)"));
        Assert.NotNull(World.Find("EndGame/PopUP"));
        World.Do("click EndGame/PopUP/Cancel");
        Assert.Null(World.Find("EndGame/PopUP"));
        World.AssertClean();
    }

    // Hero bar 7 (rebirth) has no skill: its portrait's popup closes at once and takes its popup
    // flag along, so Escape still opens the quit window.
    [Fact]
    public void PortraitOfTheRebirthBarLeavesNoPopupOpen()
    {
        World.Start();
        World.Do("click UpGradeMenuUI/Menu_Hero", "wait 0.1",
            "click UpGradeMenuUI/Menu_Hero/Controller/HeroGrid/UpGradeBar_PlayerSkill(Clone)[7]/Portrait", "wait 0.1");
        // The popup is already gone after 0.1 s, so the Escape that follows must reach the quit
        // window.
        Assert.Null(World.Find("UI Root/PopupWindow/PlayerSkillPopup(Clone)"));
        World.Do("key escape");
        Assert.NotNull(World.Find("EndGame/PopUP"));
        World.AssertClean();
    }

    [Fact]
    public void LoadingScreenShowsTheNextTipAtEachStart()
    {
        World.Start();
        // After quit, the host is reset and scene 0 is loaded fresh; one frame is enough for the
        // loading screen to set its tip, which must differ from the first start's.
        World.Do("quit");
        UnityHost.Reset();
        UnityHost.LoadScene(0);
        UnityHost.Frame();
        Assert.Equal("서번트의 초상화를 클릭해 보세요.", World.Label("Loading/Tips/Desc_0"));
    }
}
