/*
 * Writes the server's version file before each start, then checks both outcomes of a newer
 * version: required stops at an update popup whose button opens the store and quits; not required
 * starts the game.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class UpdateTests : IClassFixture<GameServer>
{
    readonly GameServer m_Server;

    public UpdateTests(GameServer server)
    {
        m_Server = server;
    }

    /// <summary>
    /// bSurely becomes the file's SurelyUpdate flag.
    /// </summary>
    void ServerVersion(string strVersion, bool bSurely)
    {
        File.WriteAllText(Path.Combine(m_Server.DataDir, "Version_ProjectGM.json"),
            "{ \"Version\" : \"" + strVersion + "\", \"SurelyUpdate\" : " + (bSurely ? "true" : "false") + " }");
    }

    [Fact]
    public void RequiredUpdateShowsUpdatePopupWhoseButtonOpensTheStoreAndQuits()
    {
        ServerVersion("version_1.60", true);
        World.Start(null, m_Server.Url);
        Assert.Null(World.Find("GameMgr"));
        Assert.Equal("새 버전이 나왔습니다. 업데이트 해주세요.", World.Label("UpdatePopup(Clone)/Desc_0"));

        // The store link is read from console output, so it is captured around the click; finally
        // restores the console even if the click throws.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            World.Do("click UpdatePopup(Clone)/OK_Button");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("OpenURL: market://details?id=com.selratia.ProjectGM", log.ToString());
        Assert.True(UnityHost.HasQuit);
        World.AssertClean();
    }

    [Fact]
    public void NewerVersionNotRequiredStillStartsTheGame()
    {
        ServerVersion("version_1.60", false);
        World.Start(null, m_Server.Url);
        Assert.NotNull(World.Find("GameMgr"));
        Assert.Null(World.Find("UpdatePopup(Clone)"));
        World.AssertClean();
    }
}
