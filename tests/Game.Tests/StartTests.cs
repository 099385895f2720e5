using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : IClassFixture<GameServer>
{
    readonly GameServer m_Server;

    public StartTests(GameServer server)
    {
        m_Server = server;
    }

    [Fact]
    public void VersionCheckedThenMainGameStandsWithHud()
    {
        World.Start(null, m_Server.Url);

        Assert.True(m_Server.Answered("GET /Version_ProjectGM.json -> 200"));
        Assert.NotNull(World.Find("GameMgr"));
        Assert.Equal("1", World.Label("Stage"));
        Assert.Equal("0", World.Label("Gold"));
        Assert.Equal("0", World.Label("Diamond"));
        Assert.Equal("20", World.Label("HP"));
        Assert.Equal(10, World.CountActive<Block>());
        World.AssertClean();
    }

    // A popup standing in the scene ahead of GameMgr asks for GameMgr.Instance in its Awake,
    // before GameMgr's own Awake: the scene's GameMgr keeps its object and starts.
    [Fact]
    public void ManagerAskedForBeforeItsAwakeStillStarts()
    {
        World.Start();
        string strScenes = World.DataDir + "scenes.txt";
        File.WriteAllText(strScenes, File.ReadAllText(Program.ScenesFile()).Replace("SoundMgr : SoundMgr\n", "SoundMgr : SoundMgr\nPopup : PopupBase\n"));
        try
        {
            UnityHost.LoadScenes(strScenes);
            World.Start();
            // The scene's own GameMgr object, right after the popup, is the one that stays.
            List<GameObject> roots = UnityHost.Roots.ToList();
            GameObject sceneMgr = roots[roots.FindIndex(go => go.name == "Popup") + 1];
            Assert.Same(sceneMgr.GetComponent<GameMgr>(), SingletonMonoBehaviour<GameMgr>.Instance);
            Assert.Equal(10, World.CountActive<Block>());
            World.AssertClean();
        }
        finally
        {
            UnityHost.LoadScenes(Program.ScenesFile());
        }
    }
}
