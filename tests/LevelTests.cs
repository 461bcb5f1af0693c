/*
 * Plays through level selection, loading, the in-level modes and the touch controls by clicking
 * buttons at hierarchy paths through Play, advancing game time, and then checking text,
 * visibility, DataManager values and printed console lines. Most facts begin with Play.Start at
 * the title screen, and the rest with Play.Level, which loads a level scene with a chosen level
 * number. Kill and Win end waves by setting every listed enemy's hitPoints to zero and stepping a
 * frame, and they return the kill count that the coin checks multiply by 100. Spy replaces console
 * output so that one fact can capture state at the moment an ad line is written.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// The maps are picked in the order 3, 1, 2, so the final LastSelectScene is 2. The Level1
    /// click must then load build index 2, which ties the loaded scene to the last map chosen and
    /// not to the first or the only one.
    /// </summary>
    [Fact]
    public void EachMapLeadsToTheLevelListAndIsTheSceneThatLoads()
    {
        Play.Start();
        Play.Click("Main/MainPanel/Play");
        Play.Click("Menu/MenuPanel/mapBt");
        // The leaderboard button on a map card prints its result line and does not open the level
        // list, since the loop below still begins from the menu.
        Play.Click("Map/MapPanel/Map1/One_Leaderboard");
        Assert.Contains("[play games] leaderboards: none", Play.Printed());
        foreach (var map in new[] { 3, 1, 2 })
        {
            // Choosing a map hides the map panel, so mapBt is clicked again on each pass to bring
            // it back.
            Play.Click("Menu/MenuPanel/mapBt");
            Play.Click("Map/MapPanel/Map" + map);
            Assert.False(Play.Shown("Map/MapPanel"));
            Assert.True(Play.Shown("Level/LevelPanel"));
            Assert.Equal(map, DataManager._instance.LastSelectScene);
        }

        Play.Click("Level/LevelPanel/Level1");
        // Six seconds covers the loading sequence timed in the loading fact, where the scene is
        // still 0 after 4 seconds and has switched by 5.
        Play.Wait(6);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Levels 12 and 14 are unlocked up front. Level 12 sits in slot 12 of page one and level 14 in
    /// slot 2 of page two, so each page has one unlocked slot beyond level 1, which starts open.
    /// </summary>
    [Fact]
    public void LevelListPagesTwelveLevelsAndLocksTheUnplayed()
    {
        Play.Start();
        DataManager._instance.SetLevelLockState(12, false);
        DataManager._instance.SetLevelLockState(14, false);
        Play.Click("Main/MainPanel/Play");
        Play.Click("Menu/MenuPanel/mapBt");
        Play.Click("Map/MapPanel/Map1");
        Assert.True(Play.Clickable("Level/LevelPanel/Level1"));
        Assert.False(Play.Clickable("Level/LevelPanel/Level2"));
        Assert.True(Play.Shown("Level/LevelPanel/Level2/Lock"));
        Assert.True(Play.Clickable("Level/LevelPanel/Level12"));

        Play.Click("Level/LevelPanel/NextPage");
        // After NextPage the slots show 13 to 24, so slot n stands for level n + 12. Slot 1 is
        // locked level 13, and slot 2 is unlocked level 14.
        Assert.Equal("13", Play.Text("Level/LevelPanel/Level1/Text"));
        Assert.Equal("24", Play.Text("Level/LevelPanel/Level12/Text"));
        Assert.False(Play.Clickable("Level/LevelPanel/Level1"));
        Assert.True(Play.Clickable("Level/LevelPanel/Level2"));
        Play.Click("Level/LevelPanel/PrePage");
        Assert.Equal("1", Play.Text("Level/LevelPanel/Level1/Text"));
        Assert.True(Play.Clickable("Level/LevelPanel/Level1"));

        // Clicking a slot records its level number on the current page and opens the loading panel
        // rather than loading at once.
        Play.Click("Level/LevelPanel/Level12");
        Assert.Equal(12, DataManager._instance.LastSelectLevel);
        Assert.True(Play.Shown("Loading/LoadingPanel"));
    }

    [Fact]
    public void LoadingFillsToAHundredShowsTheInterstitialAndSwitchesAfterIt()
    {
        Play.Start();
        Play.Click("Main/MainPanel/Play");
        Play.Click("Menu/MenuPanel/mapBt");
        Play.Click("Map/MapPanel/Map2");
        Play.Click("Level/LevelPanel/Level1");
        var loading = Play.Get<LoadingPanel>("Loading/LoadingPanel");
        // asyncOperation is private, so it is read by reflection to watch allowSceneActivation
        // while the ad plays.
        var operation = (AsyncOperation)typeof(LoadingPanel).GetField("asyncOperation", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(loading);
        var progress = Play.Get<Text>("Loading/LoadingPanel/SliderText");
        // Both start as values that fail the later asserts, so the fact fails if no line starting
        // with "[ads]" is ever written.
        var activationDuringAd = true;
        var shownDuringAd = "";
        // From here on, lines go to Spy and no longer to Play.Output. At the first ad line, the
        // callback stores whether activation was allowed and what the progress text showed.
        Console.SetOut(new Spy(line =>
        {
            if (line.StartsWith("[ads]"))
                (activationDuringAd, shownDuringAd) = (operation.allowSceneActivation, progress.text);
        }));

        // After 4 seconds the title scene is still active. One more second brings scene 2, the map
        // picked above.
        Play.Wait(4);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Play.Wait(1);
        // The ad is shown once the bar reads 100%, while scene activation is still held back. The
        // switch therefore happens only after the ad.
        Assert.Equal("100%", shownDuringAd);
        Assert.False(activationDuringAd);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Level 3 of scene 1 sends its first wave of 1 to 3 enemies. Half a second after they die, the
    /// banner reads "2WAVE", and 2 seconds later it is hidden and a second wave of 3 to 5 has
    /// spawned.
    /// </summary>
    [Fact]
    public void WaveModeSendsWavesThenShowsTheWinScreen()
    {
        Play.Level(1, 3);
        var manager = Play.Get<LevelManager>("LevelManager");
        Assert.InRange(manager.EnemyManage.Count, 1, 3);

        var killed = Kill(manager);
        Play.Wait(0.5f);
        Assert.Equal("2WAVE", Play.Text("MiniMapUi/Text"));
        Play.Wait(2);
        Assert.False(Play.Shown("MiniMapUi/Text"));
        Assert.InRange(manager.EnemyManage.Count, 3, 5);

        killed += Win(manager);
        // Each kill is worth 100 coins on the win screen. For example, waves of 2 and 4 zombies
        // show 600.
        Assert.Equal((killed * 100).ToString(), Play.Text("Win/WinShow/Coins"));
        Assert.Equal("3", Play.Text("Win/WinShow/Level"));
        Assert.True(Play.Shown("EvaluationPanel"));

        // NextLevel banks the shown coins, unlocks level 4 and starts it, so the LevelManager is
        // fetched again from the new scene.
        Play.Click("Win/WinShow/NextLevel");
        Assert.Equal(killed * 100, DataManager._instance.TotalCoins);
        Assert.False(DataManager._instance.GetLevelLockState(4));
        Assert.Equal(4, DataManager._instance.LastSelectLevel);
        Win(Play.Get<LevelManager>("LevelManager"));
        Assert.Equal("4", Play.Text("Win/WinShow/Level"));
        // Only level 3's win has been seen to show the rating panel, and level 4's win does not.
        Assert.False(Play.Shown("EvaluationPanel"));
    }

    [Fact]
    public void MiniMapShowsZombiesPaysForKillsAndPointsAtAttackers()
    {
        Play.Level(1);
        var manager = Play.Get<LevelManager>("LevelManager");
        var icons = Play.Find("MiniMapUi/Map").transform;
        // The minimap keeps one icon per entry in EnemyManage.
        Assert.Equal(manager.EnemyManage.Count, icons.childCount);

        var zombie = manager.EnemyManage[0];
        var player = Play.Find("FPS Main/FPS Player").transform;
        // The zombie is moved 10 units along +x from the player and marked as attacking, so the
        // next frame adds a direction arrow.
        zombie.transform.position = player.position + new Vector3(10, 0, 0);
        zombie.GetComponent<NPCAttack>().IsAttack = true;
        EngineHost.Frame();
        var arrow = Play.Find("MiniMapUi/ArrowParent").transform.GetChild(0);
        Assert.Equal(270, arrow.localEulerAngles.z, 3);
        // The arrow points to 270 degrees, and the 10-unit offset places the zombie's icon at x 20
        // on the map.
        Assert.Equal(20, icons.GetChild(0).localPosition.x, 3);

        // Zero hit points pays 100 coins at once, but the icon stays until isDeath is set. Setting
        // isDeath removes the attack arrow.
        zombie.GetComponent<CharacterDamage>().hitPoints = 0;
        EngineHost.Frame();
        Assert.Equal("100", Play.Text("MiniMapUi/Coins"));
        Assert.Equal(manager.EnemyManage.Count, icons.childCount);
        zombie.GetComponent<CharacterDamage>().isDeath = true;
        EngineHost.Frame();
        Assert.Equal(0, Play.Find("MiniMapUi/ArrowParent").transform.childCount);

        // Pause stops time with timeScale 0. Resume is clicked before the shop button is used.
        Play.Click("MiniMapUi/PauseClick");
        Assert.True(Play.Shown("PausePanel/Pause"));
        Assert.Equal(0, Time.timeScale);
        Play.Click("PausePanel/Pause/Resume");
        Play.Click("MiniMapUi/ShopClick");
        Assert.True(Play.Shown("Shopping/ShopPanel"));
    }

    [Fact]
    public void PauseAndLoseScreensRestartAndLeave()
    {
        Play.Level(1, 2);
        Play.Click("MiniMapUi/PauseClick");
        Play.Click("PausePanel/Pause/Restart");
        // Restart sets timeScale back to 1 and starts the countdown again, which reads 4 after 1.4
        // seconds.
        Assert.Equal(1, Time.timeScale);
        Play.Wait(1.4f);
        Assert.Equal("4", Play.Text("Reciprocal/Text"));

        // Lose is called directly, and the lose panel appears about a second later with 0 coins
        // and level 2 from Play.Level.
        Play.Get<LevelManager>("LevelManager").Lose();
        Play.Wait(1.1f);
        Assert.True(Play.Shown("LosePanel/LoseImage"));
        Assert.Equal("0", Play.Text("LosePanel/LoseImage/Coins"));
        Assert.Equal("2", Play.Text("LosePanel/LoseImage/Level"));
        Play.Click("LosePanel/LoseImage/Menu");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// During the countdown, drags on the joystick leave moveY at 0, even after a release and a
    /// second drag. Once the countdown has ended, the same drag sets moveY to 1 and a release sets
    /// it back to 0.
    /// </summary>
    [Fact]
    public void CountdownRunsFourToOneThenTheJoystickMoves()
    {
        Play.Level(1);
        var input = Play.Get<InputControl>("FPS Main/FPS Player");
        var joystick = Play.Get<ETCJoystick>("ControllerPanel/Joystick");
        joystick.Drag(new Vector2(0, 1));
        joystick.Release();
        joystick.Drag(new Vector2(0, 1));
        Assert.Equal(0, input.moveY);
        joystick.Release();

        // This call empties the output buffer, so only sounds from the countdown are checked next.
        Play.Printed();
        Play.Wait(5.6f);
        Assert.Equal("1", Play.Text("Reciprocal/Text"));
        // After 5.6 seconds, the count sounds 4 to 1 have played in order. By 1.2 seconds later
        // the number is hidden and one of the two go sounds has played.
        Assert.Equal(new[] { "[sound] Ghost_Count_4", "[sound] Ghost_Count_3", "[sound] Ghost_Count_2", "[sound] Ghost_Count_1" },
            Play.Printed().Where(line => line.Contains("Ghost_Count")));
        Play.Wait(1.2f);
        Assert.False(Play.Shown("Reciprocal/Text"));
        Assert.Contains(Play.Printed(), line => line == "[sound] go" || line == "[sound] go2");

        joystick.Drag(new Vector2(0, 1));
        Assert.Equal(1, input.moveY);
        joystick.Release();
        Assert.Equal(0, input.moveY);
    }

    [Fact]
    public void TouchControlsMoveLookFireAimJumpAndAct()
    {
        Play.Level(1);
        // Seven seconds gets past the countdown, which has ended by 6.8 seconds in the countdown
        // fact.
        Play.Wait(7);
        var input = Play.Get<InputControl>("FPS Main/FPS Player");
        var sight = Play.Find("FrontSight");
        ETCButton Button(string name) => Play.Get<ETCButton>("ControllerPanel/" + name);

        Play.Get<ETCJoystick>("ControllerPanel/Joystick").Drag(new Vector2(0.5f, 1.3f));
        EngineHost.Frame();
        // The drag of (0.5, 1.3) gives move (0.5, 1): y stops at 1 and x is unchanged. While
        // moving, the front sight grows to 1.5 and returns to 1 after release.
        Assert.Equal((0.5f, 1f), (input.moveX, input.moveY));
        Assert.Equal(1.5f, sight.transform.localScale.x);
        Play.Get<ETCJoystick>("ControllerPanel/Joystick").Release();
        EngineHost.Frame();
        Assert.Equal(1, sight.transform.localScale.x);

        Play.Get<ETCTouchPad>("ControllerPanel/TouchPad").Drag(new Vector2(0.4f, 0.8f));
        // A touch-pad drag of (0.4, 0.8) comes out as look (0.4, 0.4), and a release zeroes both
        // axes.
        Assert.Equal((0.4f, 0.4f), (input.lookX, input.lookY));
        Play.Get<ETCTouchPad>("ControllerPanel/TouchPad").Release();
        Assert.Equal((0f, 0f), (input.lookX, input.lookY));

        // The fire stick sets the fire flags and the front-sight state, and it passes its drag to
        // the look axes unchanged.
        Play.Get<ETCJoystick>("ControllerPanel/Fire").Drag(new Vector2(0.2f, 0.3f));
        Assert.True(input.firePress && input.fireHold && input.frontSight.FrontSightState);
        Assert.Equal((0.2f, 0.3f), (input.lookX, input.lookY));
        Play.Get<ETCJoystick>("ControllerPanel/Fire").Release();
        Assert.False(input.fireHold || input.frontSight.FrontSightState);

        // Aim toggles. The first press hides the sight, and the press after a release shows it
        // again.
        Button("Aim").Press();
        Assert.True(input.zoomPress && input.zoomHold);
        Assert.False(sight.activeSelf);
        Button("Aim").Release();
        Button("Aim").Press();
        Assert.True(sight.activeSelf);

        Button("Jump").Press();
        Assert.True(input.jumpPress && input.jumpHold);
        Button("Jump").Release();
        Assert.False(input.jumpPress || input.jumpHold);

        Button("Reload").Press();
        Button("Switch").Press();
        Button("Grenade").Press();
        Button("AddBlood").Press();
        // newaddhp is checked only after a press, and it is not checked again after the AddBlood
        // button is released.
        Assert.True(input.reloadPress && input.selectNextPress && input.grenadeHold && input.newaddhp);
        Button("Reload").Release();
        Button("Switch").Release();
        Button("Grenade").Release();
        Assert.False(input.reloadPress || input.selectNextPress || input.grenadeHold);
    }

    [Fact]
    public void FootstepSoundsOnlyWhenAliveMovingAndGrounded()
    {
        Play.Level(1);
        var player = Play.Find("FPS Main/FPS Player");
        var steps = player.GetComponent<Footsteps>();
        var walker = player.GetComponent<FPSRigidBodyWalker>();
        // Printed is called after a second to drop the startup lines, so the final check sees only
        // footstep output.
        Play.Wait(1);
        Play.Printed();

        // Each call up to the last one stays silent. They cover in turn: no movement input, being
        // airborne, having just landed this instant, and having 1 hit point. Only with moveY set,
        // grounded, no fresh landing and 100 hit points is a footstep played.
        steps.FootstepSfx();
        player.GetComponent<InputControl>().moveY = 1;
        walker.grounded = false;
        steps.FootstepSfx();
        walker.grounded = true;
        walker.landStartTime = Time.time;
        steps.FootstepSfx();
        walker.landStartTime = 0;
        player.GetComponent<FPSPlayer>().hitPoints = 1;
        steps.FootstepSfx();
        Assert.Empty(Play.Printed());

        player.GetComponent<FPSPlayer>().hitPoints = 100;
        steps.FootstepSfx();
        Assert.Equal(new[] { "[sound] footstep" }, Play.Printed());
    }

    /// <summary>
    /// Scene 3 at level 5 has, after 90 seconds, zombies at exactly 3 distinct positions and 9
    /// seconds left on the timer, with LevelOne's damage and speed set to 30 and 3.
    /// </summary>
    [Fact]
    public void TimedModeFillsEachSpawnPointAndWinsOnceWithTheLevel()
    {
        Play.Level(3, 5);
        Play.Wait(90);
        var zombies = EngineHost.Roots.Where(go => go.name == "Zombie(Clone)").ToList();
        Assert.Equal(3, zombies.Select(zombie => zombie.transform.position).Distinct().Count());
        Assert.Equal("00:00:09", Play.Text("Timer"));
        Assert.Equal((30f, 3f), (Play.Get<LevelOne>("LevelOne").Damage, Play.Get<LevelOne>("LevelOne").Speed));

        // After a zombie dies and a frame passes, 3 live zombies remain, so a replacement has
        // spawned for that point.
        zombies[0].GetComponent<CharacterDamage>().hitPoints = 0;
        EngineHost.Frame();
        Assert.Equal(3, EngineHost.Roots.Count(go => go.name == "Zombie(Clone)" && go.GetComponent<CharacterDamage>().hitPoints > 0));
        Play.Printed();
        // Twelve seconds passes the 9 seconds left, and the level ends with a single ad line and a
        // win screen showing level 5.
        Play.Wait(12);
        Assert.Single(Play.Printed(), line => line.StartsWith("[ads]"));
        Assert.True(Play.Shown("Win/WinShow"));
        Assert.Equal("5", Play.Text("Win/WinShow/Level"));
    }

    /// <summary>Kills every wave until the win screen shows; returns how many zombies died.</summary>
    private static int Win(LevelManager manager)
    {
        var killed = 0;
        // At most four waves are tried, and the loop stops early once the win screen is up. The
        // 2.5-second wait covers the 0.5 plus 2 seconds between waves seen in the wave fact.
        for (var wave = 0; wave < 4 && !Play.Shown("Win/WinShow"); wave++)
        {
            killed += Kill(manager);
            Play.Wait(2.5f);
        }
        return killed;
    }

    private static int Kill(LevelManager manager)
    {
        // The count is taken before the loop, so it is the number of zombies present when this
        // call began.
        var count = manager.EnemyManage.Count;
        foreach (var zombie in manager.EnemyManage)
            zombie.GetComponent<CharacterDamage>().hitPoints = 0;
        // One frame lets the game act on the zero hit points.
        EngineHost.Frame();
        return count;
    }

    /// <summary>
    /// Only the string overload of WriteLine calls the callback before the text is kept in the
    /// buffer. Output written through other overloads is stored without being seen.
    /// </summary>
    private class Spy : StringWriter
    {
        private readonly Action<string> seen;

        public Spy(Action<string> seen)
        {
            this.seen = seen;
        }

        public override void WriteLine(string value)
        {
            seen(value);
            base.WriteLine(value);
        }
    }
}
