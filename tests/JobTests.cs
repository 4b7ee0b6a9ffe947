// One test a job: each loads level 0 with the start's own builder and drives it with its commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for each test, so the constructor gives every test a freshly loaded
/// title screen. Parallel runs are off because the scene, input, console and prefs are all static.
/// </summary>
public class JobTests {
    /// <summary>
    /// Collects everything written to the console, so tests can check the printed sound lines.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public JobTests() {
        Console.SetOut(output);
        // Clears only the in-memory scores; the file changes only when Save is called.
        PlayerPrefs.DeleteAll();
        Program.Load(0);
        // Seeding comes after Load, so tests that need a particular random outcome seed again
        // before "click Play".
        Random.seed = 0;
    }

    /// <summary>
    /// Each accessor searches again on every use because a restart or a reload builds new objects.
    /// </summary>
    static Game Game => GameObject.FindWithTag("daGame").GetComponent<Game>();
    static Dots Dots => GameObject.FindWithTag("Dot").GetComponent<Dots>();
    static GameObject Player => GameObject.FindWithTag("Player");
    /// <summary>
    /// Counts only live enemies, so the template enemy from Build is never included.
    /// </summary>
    static int Enemies => Engine.live.Count(g => g.tag == "Enemy");

    [Fact]
    public void TitleShowsPanelButtonsAndHud() {
        Assert.True(Game.DeadText.enabled && Game.deadText2.enabled && Game.DeadBack.enabled);
        Assert.Equal("EDWIN", Game.DeadText.text);
        Assert.Equal("Highscore: 0", Game.deadText2.text);
        // GUI.drawn holds the buttons from the most recent OnGUI pass.
        Assert.Equal(new[] { "Play", "Missions" }, GUI.drawn);
        Assert.Equal("0", Game.ScoreGUI.text);
        Assert.Equal("HP: 3", Game.hpGUI.text);
    }

    [Fact]
    public void PlayBringsOneEnemyAndOnePlayerAndHidesPanel() {
        Program.Run("click Play");
        var enemy = GameObject.FindWithTag("Enemy").transform.position;
        Assert.Equal((1, 1), (Enemies, Engine.live.Count(g => g.tag == "Player")));
        Assert.Equal((110, 37), (Math.Round(enemy.x), enemy.y));
        Assert.Equal((76, 37), (Player.transform.position.x, Player.transform.position.y));
        Assert.False(Game.started);
        Assert.False(Game.DeadBack.enabled || Game.DeadText.enabled);
    }

    [Fact]
    public void PlayerWalksAndJumpsOnlyFromGround() {
        Program.Run("click Play");
        Program.Run("hold D 50");
        // 50 frames of D move the player from 76 to 96, which is 0.4 units per 0.02-second frame.
        // 25 frames of A then move it back 10 units.
        Assert.Equal(96, Player.transform.position.x, 3);
        Program.Run("hold A 25");
        Assert.Equal(86, Player.transform.position.x, 3);
        var body = Player.GetComponent<Rigidbody>();
        // A press with no contact at all, and another while standing on a 60-degree slope, both
        // leave the vertical force at 0. Only the level contact (0 degrees) adds the 1800.
        Program.Run("press W");
        Program.Run("stand 60");
        Program.Run("press W");
        Assert.Equal(0, body.force.y);
        Program.Run("stand 0");
        Program.Run("press W");
        Assert.Equal(1800, body.force.y);
        Assert.Contains("sound Jump", output.ToString());
        Program.Run("leave");
        // After "leave" clears the contact, pressing W no longer adds any force.
        Program.Run("press W");
        Assert.Equal(1800, body.force.y);
    }

    [Fact]
    public void CameraFollowsThePlayerAtItsDepth() {
        Program.Run("click Play");
        Program.Run("hold A 30");
        // Single works because the template camera is not live and only the clone carries
        // CamFollowplayer.
        var camera = Engine.live.Single(g => g.GetComponent<CamFollowplayer>() != null).transform.position;
        Assert.Equal((Player.transform.position.x, Player.transform.position.y, -10f), (camera.x, camera.y, camera.z));
    }

    [Fact]
    public void DotScoresMovesAndACriticalFifthPointBringsAnEnemy() {
        // Seed 7 makes the first dot give a critical score: 5 points, a second enemy and a point
        // value of 10.
        Random.seed = 7;
        Program.Run("click Play");
        Program.Run("touch Dot");
        var dot = Dots.transform.position;
        Assert.InRange(dot.x, 28, 122);
        Assert.InRange(dot.y, 40, 51);
        Assert.Contains("sound Hit", output.ToString());
        Assert.Equal((5, "CRITICAL SCORE!", 2, 10), (Game.score, Dots.BoomGUI.text, Enemies, Dots.point));
        Program.Run("wait 1.1");
        Assert.Equal("", Dots.BoomGUI.text);
    }

    [Fact]
    public void BoomClearsEveryEnemyNextFrameThenEnds() {
        Random.seed = 19;
        Program.Run("click Play");
        Program.Run("touch Dot");
        Assert.Equal((1, "BOOM!", 0), (Game.score, Dots.BoomGUI.text, Enemies));
        // Across the two waits the boom flag holds for 50 frames and is cleared after 5 more.
        Program.Run("wait 1");
        Assert.True(Dots.boom);
        Program.Run("wait 0.1");
        Assert.Equal(("", false), (Dots.BoomGUI.text, Dots.boom));
        // Second scenario: seed 49, with two dots taken 60 frames apart, ends with one enemy and a
        // point value of 10.
        Program.Load(0);
        Random.seed = 49;
        Program.Run("click Play");
        Program.Run("touch Dot");
        Program.Run("wait 1.2");
        Program.Run("touch Dot");
        Assert.Equal((1, 10), (Enemies, Dots.point));
    }

    [Fact]
    public void EnemyWalksTurnsAfterItsTimeAndHurtsThePlayer() {
        Program.Run("click Play");
        var enemy = GameObject.FindWithTag("Enemy").transform;
        var x = enemy.position.x;
        Program.Run("wait 1");
        Assert.Equal(x + 10, enemy.position.x, 3);
        // After 50 + 145 = 195 frames the enemy still faces +1. After 10 more it faces -1, and
        // touching it turns it back.
        Program.Run("wait 2.9");
        Assert.Equal(1, enemy.localScale.x);
        Program.Run("wait 0.2");
        Assert.Equal(-1, enemy.localScale.x);
        Program.Run("touch Enemy");
        Assert.Equal((2, 1f), (Game.HP, enemy.localScale.x));
    }

    [Fact]
    public void DeathSavesOnlyAHigherScoreAndRestartBringsTheTitle() {
        Program.Run("click Play");
        Program.Run("touch Dot");
        // The player starts with HP 3, so three enemy touches kill it.
        for (var i = 0; i < 3; i++) Program.Run("touch Enemy");
        Assert.Null(Player);
        // The camera is the player's child, so removing the player takes the camera out of the
        // scene as well.
        Assert.DoesNotContain(Engine.live, g => g.name == "Camera");
        Assert.Equal(("Dots Collected: 1", "New Highscore: 1", 1), (Game.DeadText.text, Game.deadText2.text, PlayerPrefs.GetInt("unlockables")));
        Assert.Equal(new[] { "Restart" }, GUI.drawn);
        Program.Run("click Restart");
        Assert.True(Game.started);
        Assert.Equal(("EDWIN", "Highscore: 1"), (Game.DeadText.text, Game.deadText2.text));
        Program.Run("click Play");
        Program.Run("touch Dot");
        for (var i = 0; i < 3; i++) Program.Run("touch Enemy");
        // A score of 1 does not beat the stored best of 1, so no new highscore is shown and the
        // stored value stays at 1.
        Assert.Equal(("Dots Collected: 1", "Highscore: 1", 1), (Game.DeadText.text, Game.deadText2.text, PlayerPrefs.GetInt("unlockables")));
    }

    [Fact]
    public void MissionsOpenLevelsByTheBestScore() {
        // A best score of 44 lists Sewer, but clicking it leaves level 0 with the mission menu
        // still open. At 45 the same click loads level 1, while Town stays closed.
        PlayerPrefs.SetInt("unlockables", 44);
        Program.Load(0);
        Program.Run("click Missions");
        Assert.Contains("Sewer", GUI.drawn);
        Program.Run("click Sewer");
        Assert.Equal((0, true), (Application.loadedLevel, Game.missions));
        PlayerPrefs.SetInt("unlockables", 45);
        Program.Load(0);
        Program.Run("click Missions");
        Program.Run("click Town");
        Program.Run("click Sewer");
        Assert.Equal((1, false), (Application.loadedLevel, Game.missions));
        // The new best score takes effect without a reload; the next clicks then open Prison and
        // Town.
        PlayerPrefs.SetInt("unlockables", 100);
        Program.Run("click Missions");
        Program.Run("click Prison");
        Assert.Equal(0, Application.loadedLevel);
        Program.Run("click Missions");
        Program.Run("click Town");
        Assert.Equal(2, Application.loadedLevel);
        Program.Run("click Missions");
        Program.Run("click Back");
        Assert.Equal(new[] { "Play", "Missions" }, GUI.drawn);
    }
}
