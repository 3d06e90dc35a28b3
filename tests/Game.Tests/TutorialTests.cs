/*
 * Plays the level 1 tutorial and the one-time tutorial windows of levels 2 and 3, checking which
 * steps, buttons and windows appear as towers are dragged and waves run. Level1 starts from empty
 * prefs, so the tutorial is not yet marked as over. Usable treats an enabled collider on a tower
 * button as a sign that the tower can be taken. Host.Run advances simulated seconds, so the wave
 * and kill counts depend on the times passed to it.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    static Player Level1()
    {
        Player player = Session.Start();
        Session.Level("Level 1");
        return player;
    }

    static bool Usable(string towerButton)
    {
        return GameObject.Find(towerButton).GetComponent<Collider>().enabled;
    }

    [Fact]
    public void Level1TeachesItsFourStepsAndItsWinEndsTheTutorial()
    {
        Player player = Level1();
        Assert.Equal(100, AddPrefs.GetMoney());
        Assert.NotNull(GameObject.Find("firstStep"));

        // Placing tower 1 on place 1 moves the tutorial to its second step, which swaps NextWave
        // for NextWave2.
        player.Drag("Tower1", "Place1/TowerPlace");
        Host.Run(0.1f);
        Assert.NotNull(GameObject.Find("secondStep"));
        Assert.NotNull(GameObject.Find("NextWave2"));
        Assert.Null(GameObject.Find("NextWave"));
        // A full minute passes with no wave started, so the tutorial waits for the NextWave2 tap
        // rather than a timer.
        Host.Run(60);
        Assert.Equal(0, GameVars.waveNumber);

        player.Tap("NextWave2");
        // Thirty seconds after the tap, three enemies are expected to be killed and the third step
        // to be open.
        Host.Run(30);
        Assert.Equal(3, GameVars.killedEnemies);
        Assert.NotNull(GameObject.Find("thirdStep"));
        player.Tap("CloseThirdWindow");
        // Tapping the placed tower and then BackUpdate closes the third step, and wave 2 is
        // running by then.
        player.Tap("Place1/TowerPlace");
        player.Tap("BackUpdate");
        Host.Run(0.1f);
        Assert.Null(GameObject.Find("thirdStep"));
        Assert.Equal(2, GameVars.waveNumber);

        Host.Run(30);
        Assert.NotNull(GameObject.Find("fourStep"));
        player.Drag("Tower2", "Place2/TowerPlace");
        Host.Run(30);

        // With tower 2 placed, the last wave runs; three waves and nine kills win the level, and
        // the win saves isTutOver as 1.
        Assert.Equal(3, GameVars.waveNumber);
        Assert.Equal(9, GameVars.killedEnemies);
        Assert.NotNull(GameObject.Find("WinWindow"));
        Assert.Equal(1, PlayerPrefs.GetInt("isTutOver"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OnlyTheTowerAStepTeachesCanBeTakenAndAMissedDropReopensTheStep()
    {
        Player player = Level1();
        Host.Step(Host.FrameTime);
        Assert.True(Usable("Tower1"));
        Assert.False(Usable("Tower2"));

        // Radar is not a tower place, so the missed drop leaves firstStep open and the money at
        // 100, meaning nothing was bought.
        player.Drag("Tower1", "Radar");
        Host.Step(Host.FrameTime);
        Assert.NotNull(GameObject.Find("firstStep"));
        Assert.Equal(100, AddPrefs.GetMoney());

        player.Drag("Tower1", "Place1/TowerPlace");
        Host.Step(Host.FrameTime);
        Assert.False(Usable("Tower1"));
        // Once Tower1 has been placed it stays locked, and setting the fourth-step flag directly
        // makes only Tower2 usable.
        TutorialInGame.isOpenFourTutorial = true;
        Host.Step(Host.FrameTime);
        Assert.False(Usable("Tower1"));
        Assert.True(Usable("Tower2"));
    }

    [Fact]
    public void TheLevel2WindowShowsOnce()
    {
        Player player = Session.Start("isTutOver=1");
        Session.Level("Level 2");
        Assert.NotNull(GameObject.Find("TutorialWindow"));
        player.Tap("CloseTutorial");
        Assert.Null(GameObject.Find("TutorialWindow"));

        player.Tap("Pause");
        // Restarting from pause reloads Level 2 with the window still closed, so the fact that it
        // was shown survives the reload.
        player.Tap("PauseWindow/Restart");
        Host.Run(0.1f);

        Assert.Equal("Level 2", Application.loadedLevelName);
        Assert.Null(GameObject.Find("TutorialWindow"));
    }

    [Fact]
    public void Level3OpensTheBoosterPanelOnceAtItsFourthWaveAndThenRunsOn()
    {
        Player player = Session.Start("isTutOver=1");
        Session.Level("Level 3");
        // Four waves at 11 seconds each reach the fourth wave, where the booster window opens and
        // Navigation.timeScaling drops to 0.
        for (int wave = 0; wave < 4; wave++)
        {
            player.Tap("NextWave");
            Host.Run(11);
        }

        Assert.NotNull(GameObject.Find("BoostWindow"));
        Assert.NotNull(GameObject.Find("BoosterSwitch"));
        Assert.Equal(0f, Navigation.timeScaling);
        player.Tap("CloseBoost");
        Assert.Equal(1f, Navigation.timeScaling);
        Assert.Null(GameObject.Find("BoostWindow"));

        player.Tap("Pause");
        // After a restart the same four waves leave the booster window closed and time running at
        // 1.
        player.Tap("PauseWindow/Restart");
        Host.Run(0.1f);
        for (int wave = 0; wave < 4; wave++)
        {
            player.Tap("NextWave");
            Host.Run(11);
        }
        Assert.Null(GameObject.Find("BoostWindow"));
        Assert.Equal(1f, Navigation.timeScaling);
        Assert.Empty(Host.Errors);
    }
}
