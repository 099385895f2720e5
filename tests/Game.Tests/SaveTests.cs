/*
 * Checks saving and loading. A one-minute timer writes rotating local slots, and an upload reaches
 * the local GameServer. A restart loads the newest slot. A broken slot quits the game with
 * DataBrake set, and the next start then recovers from the server copy or from the previous slot.
 * ServerSaves counts the successful POSTs in the server's log.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class SaveTests : IClassFixture<GameServer>
{
    readonly GameServer m_Server;

    public SaveTests(GameServer server)
    {
        m_Server = server;
    }

    static FileIOMgr FileIO { get { return SingletonMonoBehaviour<FileIOMgr>.Instance; } }

    static void Pause()
    {
        // Each pause makes the game save once and advance DataIndex.
        World.Do("pause");
    }

    static void WriteTime(string strFile, DateTime time)
    {
        // Replaces a slot's time file with six ints, year to second.
        using (BinaryWriter writer = new BinaryWriter(File.Create(World.DataDir + strFile)))
            foreach (int i in new[] { time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second })
                writer.Write(i);
    }

    int ServerSaves()
    {
        // The log is locked while it is read because it is shared with the server.
        lock (m_Server.Log)
            return m_Server.Log.FindAll(strLine => strLine.StartsWith("POST /DataServer.php -> 200 OK")).Count;
    }

    [Fact]
    public void ProgressSavedEachMinuteSentToServerEveryThreeAndLoadedAtNextStart()
    {
        World.Start(null, m_Server.Url);
        World.Data.Gold = 500;
        World.Data.Grade = 7;
        int iSaves = ServerSaves();

        // 181 s covers three one-minute saves, so DataIndex reaches 3, and an upload must follow
        // within 5 s.
        World.Do("wait 181");

        Assert.Equal(3, PlayerPrefs.GetInt("DataIndex"));
        Assert.True(SpinWait.SpinUntil(() => ServerSaves() > iSaves, 5000));

        World.Restart();

        Assert.Equal("500", World.Label("Gold"));
        Assert.Equal("7", World.Label("Stage"));
        World.AssertClean();
    }

    [Fact]
    public void SavesRotateThroughThreeSlotsAndTheLastOneLoads()
    {
        World.Start();
        World.Data.Diamond = 77;
        World.Data.PlayerLevel = 30;
        World.Data.SavantUpGrade(0, 5, 40, 0);

        // Slots run 1, 2, 3 and wrap to 1, and each save writes four files suffixed with the slot
        // number; the pauses record grades 11, 12, 13 and 11.
        foreach (int iSlot in new[] { 1, 2, 3, 1 })
        {
            World.Data.Grade = 10 + iSlot;
            Pause();
            Assert.Equal(iSlot, PlayerPrefs.GetInt("DataIndex"));
            foreach (string strFile in new[] { "StaticData", "PlayerInfo", "SavantInfo", "LastDataTime" })
                Assert.True(File.Exists(World.DataDir + strFile + iSlot), strFile + iSlot);
        }
        // Grade 14 is not paused; the restart's save goes to slot 2, after 1, and it is what
        // loads.
        World.Data.Grade = 14;
        World.Restart();

        Assert.Equal(2, PlayerPrefs.GetInt("DataIndex"));
        Assert.Equal("14", World.Label("Stage"));
        Assert.Equal("77", World.Label("Diamond"));
        Assert.Equal(30, World.Data.PlayerLevel);
        Assert.Equal(5, World.Data.GetSavantContainer()[0].Level);
        World.AssertClean();
    }

    [Fact]
    public void BrokenSaveQuitsTheGameWithDataBrakeSet()
    {
        World.Start(null, m_Server.Url);
        World.Do("quit");
        // A 20-byte PlayerInfo1 is too short for the reader, which ends in EndOfStreamException.
        File.WriteAllBytes(World.DataDir + "PlayerInfo1", new byte[20]);

        World.Start(World.DataDir, m_Server.Url);

        Assert.True(UnityHost.HasQuit);
        Assert.Equal(1, PlayerPrefs.GetInt("DataBrake"));
        Assert.Contains(UnityHost.Exceptions, e => e.Contains("EndOfStreamException"));
    }

    // The start after a broken save takes the server copy when it is newer than the last local
    // save; otherwise it steps back to the slot before the broken one.
    [Theory]
    [InlineData(true, 1234)]
    [InlineData(false, 5)]
    public void StartAfterBrokenSaveTakesNewerServerCopyElseSlotBefore(bool bServerNewer, double dGold)
    {
        World.Start(null, m_Server.Url);
        World.Data.Gold = 1234;
        // Slots 1 to 3 end up holding 1234, 5 and 99 gold, and then slot 3's player file is
        // broken.
        Pause();
        World.Data.Gold = 5;
        FileIO.SaveData();
        World.Data.Gold = 99;
        FileIO.SaveData();
        File.WriteAllBytes(World.DataDir + "PlayerInfo3", new byte[20]);
        if (bServerNewer)
            WriteTime("LastDataTime3", DateTime.Now.AddDays(-1));
        // This start hits the broken slot and quits; the next one recovers and clears DataBrake.
        World.Start(World.DataDir, m_Server.Url);
        Assert.True(UnityHost.HasQuit);

        World.Start(World.DataDir, m_Server.Url);

        Assert.False(UnityHost.HasQuit);
        Assert.Equal(dGold, World.Data.Gold);
        Assert.Equal(0, PlayerPrefs.GetInt("DataBrake"));
        World.AssertClean();
    }
}
