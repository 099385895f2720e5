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
}
