/*
 * Plays levels to check waves, building towers, upgrading and selling them, pause and speed
 * controls, and the results of winning and losing. Game state is read from GameVars, PlayerPrefs
 * and UI objects. Most tests open level 2 through Level2 with a chosen gem balance, which
 * AddPrefs.GetMoney reads back. Tower finds the placed turret standing on a numbered place by its
 * world position.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    static Player Level2(int gems)
    {
        Player player = Session.Start("isTutOver=1", "passLevel=3", "CrystallsCount=" + gems, "tutorLevel2=1");
        Session.Level("Level 2");
        return player;
    }

    static GameObject Tower(int place)
    {
        Vector3 spot = GameObject.Find("Place" + place + "/TowerPlace").transform.position;
        // Single throws unless exactly one turret tagged placed stands within 0.1 world units of
        // the place, so a missing or doubled tower fails the test right here.
        return GameVars.TurretsList.Single(t => t.tag == "placed" && (t.transform.position - spot).magnitude < 0.1f);
    }

    [Fact]
    public void WavesComeOnTheTimerAndEnemiesThatReachTheFinishHurtTheBase()
    {
        Level2(0);

        // The first wave comes on its own between 29 and 31 seconds, with 5 enemies.
        Host.Run(29);
        Assert.Equal(0, GameVars.waveNumber);
        Host.Run(2);
        Assert.Equal(1, GameVars.waveNumber);
        Assert.Equal(5, GameVars.EnemyCount);

        // Fifty seconds later wave 2 is out with 6 enemies, and all 5 enemies of wave 1 have
        // passed the finish (there are no towers), leaving BaseLife at 15.
        Host.Run(50);

        Assert.Equal(2, GameVars.waveNumber);
        Assert.Equal(5, GameVars.passedEnemies);
        Assert.Equal(15f, GameVars.BaseLife);
        Assert.Equal(6, GameVars.EnemyCount);
        Assert.Equal(6, GameVars.EnemyList.Count);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NextWaveCallsAWaveEarlyWhenNoEnemyIsLeftOrItsTimerIsUnder20Seconds()
    {
        Player player = Level2(0);

        player.Tap("NextWave");
        Host.Run(0.1f);
        Assert.Equal(1, GameVars.waveNumber);
        // Wave 1's enemies are still on the map and the wave timer is not yet under 20 seconds, so
        // this second tap is ignored. Ten seconds later the same tap calls wave 2.
        player.Tap("NextWave");
        Host.Run(0.1f);
        Assert.Equal(1, GameVars.waveNumber);

        Host.Run(10);
        player.Tap("NextWave");
        Host.Run(0.1f);
        Assert.Equal(2, GameVars.waveNumber);
    }

    [Fact]
    public void Level7LinesItsWaveUpFromTheSpawnPoints()
    {
        Player player = Session.Start("isTutOver=1", "passLevel=8");
        Session.Level("Level 7");
        player.Tap("NextWave");
        // Only one frame passes, so every enemy should still be near the spawn point it was lined
        // up from.
        Host.Step(Host.FrameTime);

        Assert.NotEmpty(GameVars.EnemyList);
        foreach (GameObject enemy in GameVars.EnemyList)
        {
            Vector3 spawn = enemy.GetComponent<EnemyAI>().spawnPoint.transform.localPosition;
            // One frame's walk away at most.
            Assert.InRange(enemy.transform.localPosition.x, spawn.x - 10, spawn.x + 10);
            // Along y only a lower bound is checked.
            Assert.True(enemy.transform.localPosition.y > spawn.y - 10);
        }
    }

    [Fact]
    public void ATowerDroppedOnAFreePlaceIsBuiltAndCharged()
    {
        Player player = Level2(120);

        player.Drag("Tower1", "Place1/TowerPlace");

        GameObject place = GameObject.Find("Place1/TowerPlace");
        // Tower1 costs 50 here, taking 120 down to 70. The place becomes reserved, the tower's
        // sprite has depth 3, and the drag leaves neither the panel press flag nor a non-default
        // mouse state behind.
        Assert.Equal(70, AddPrefs.GetMoney());
        Assert.Equal("reserved", place.tag);
        Assert.Equal(3, Tower(1).GetComponent<UISprite>().depth);
        Assert.False(TurretMenu.pressOnPanelCheck);
        Assert.Equal(GameVars.MouseStates.Default, GameVars.mouseState);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ATowerDroppedElsewhereOrOnATakenPlaceIsThrownAwayUncharged()
    {
        Player player = Level2(120);
        player.Drag("Tower1", "Place1/TowerPlace");

        player.Drag("Tower2", "Radar");
        player.Drag("Tower2", "Place1/TowerPlace");
        Host.Step(Host.FrameTime);

        // Neither the drop on Radar nor the second drop on the reserved Place1 is charged: gems
        // stay at 70 and only the first turret is listed.
        Assert.Equal(70, AddPrefs.GetMoney());
        Assert.Single(GameVars.TurretsList);
        Assert.False(TurretMenu.pressOnPanelCheck);
    }

    [Fact]
    public void TooFewGemsStartNoDragAndLockedTowersTakeNoPress()
    {
        Player player = Level2(40);

        player.Drag("Tower1", "Place1/TowerPlace");
        // With 40 gems no drag starts and the icon shows tower1Off. Raising the balance to 100
        // turns it to tower1On after one frame. Tower3's collider is off, so a drag from it builds
        // nothing.
        Assert.Empty(GameVars.TurretsList);
        Assert.Equal(40, AddPrefs.GetMoney());
        Assert.Equal("tower1Off", GameObject.Find("Tower1/weaponIcon").GetComponent<UI2DSprite>().sprite2D.name);

        PlayerPrefs.SetInt("CrystallsCount", 100);
        Host.Step(Host.FrameTime);
        Assert.Equal("tower1On", GameObject.Find("Tower1/weaponIcon").GetComponent<UI2DSprite>().sprite2D.name);
        Assert.False(GameObject.Find("Tower3").GetComponent<Collider>().enabled);
        player.Drag("Tower3", "Place1/TowerPlace");
        Assert.Empty(GameVars.TurretsList);
    }

    [Fact]
    public void TowersShootTheWaveDownAndEachDeathPaysItsPrice()
    {
        Player player = Level2(100);
        player.Drag("Tower1", "Place3/TowerPlace");
        player.Drag("Tower2", "Place4/TowerPlace");

        player.Tap("NextWave");
        TurretAI twin = Tower(4).GetComponent<TurretAI>();
        // Steps at most 250 frames, stopping as soon as the type 2 tower has put its second
        // projectile in tmp2.
        for (int frame = 0; frame < 250 && twin.tmp2 == null; frame++)
            Host.Step(Host.FrameTime);
        // A type 2 tower's two projectiles leave from its two muzzles, 16 apart.
        Assert.Equal(16f, (twin.tmp2.transform.localPosition - twin.tmp.transform.localPosition).x, 1);
        Host.Run(5);
        Assert.True(GameVars.EnemyList.Count(e => e.GetComponent<EnemyHP>().curHP < e.GetComponent<EnemyHP>().maxHP) > 0);
        Host.Run(25);

        Assert.Equal(1, GameVars.waveNumber);
        Assert.Equal(5, GameVars.killedEnemies);
        Assert.Equal(0, GameVars.passedEnemies);
        // The two towers use all 100 gems, so the balance is just the payout for the wave: 5 kills
        // at 11 gems each makes 55.
        Assert.Equal(5 * 11, AddPrefs.GetMoney());
        Assert.Empty(GameVars.EnemyList);
        EnemySound loop = GameObject.Find("enemy1_source").GetComponent<EnemySound>();
        // With no enemy left, the enemy loop sound counts 0 and its AudioSource has stopped.
        Assert.Equal(0, loop.EnemiesCount);
        Assert.False(loop.GetComponent<AudioSource>().isPlaying);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheInfoWindowUpgradesUpToLevel3AndSellsForThirty()
    {
        Player player = Level2(400);
        player.Drag("Tower1", "Place1/TowerPlace");
        GameObject tower = Tower(1);

        player.Tap("Place1/TowerPlace");
        // At level 1 an upgrade costs 50 and a sale pays 30. BackUpdate upgrades and closes the
        // window: level 2, damage 20, and gems go from 400 to 300 after 50 for the tower and 50
        // for the upgrade.
        Assert.Equal("50", GameObject.Find("UpgradeText").GetComponent<UILabel>().text);
        Assert.Equal("30", GameObject.Find("DestroyText").GetComponent<UILabel>().text);
        Assert.Equal("Level 1", GameObject.Find("LvlText").GetComponent<UILabel>().text);
        player.Tap("BackUpdate");
        Assert.Null(GameObject.Find("InfoWindow(Clone)"));
        Assert.Equal(2, tower.GetComponent<TurretHP>().TurretLevel);
        Assert.Equal(20f, tower.GetComponent<TurretAI>().Damage);
        Assert.Equal(300, AddPrefs.GetMoney());

        player.Tap("Place1/TowerPlace");
        // The next upgrade costs 75, taking 300 to 225 at level 3. A further BackUpdate changes
        // neither the level nor the gems.
        Assert.Equal("75", GameObject.Find("UpgradeText").GetComponent<UILabel>().text);
        player.Tap("BackUpdate");
        player.Tap("Place1/TowerPlace");
        player.Tap("BackUpdate");
        Assert.Equal(3, tower.GetComponent<TurretHP>().TurretLevel);
        Assert.Equal(225, AddPrefs.GetMoney());

        player.Tap("Place1/TowerPlace");
        player.Tap("BackDestroy");
        Host.Step(Host.FrameTime);
        GameObject place = GameObject.Find("Place1/TowerPlace");
        // The sale pays 30, taking 225 to 255. The place gets the towerplace tag and its collider
        // back, so a new tower can be dropped there.
        Assert.Equal(255, AddPrefs.GetMoney());
        Assert.Empty(GameVars.TurretsList);
        Assert.Equal("towerplace", place.tag);
        Assert.True(place.GetComponent<Collider>().enabled);
        player.Drag("Tower1", "Place1/TowerPlace");
        Assert.Single(GameVars.TurretsList);
    }

    [Fact]
    public void TappingTheMapClosesTheInfoWindow()
    {
        Player player = Level2(100);
        player.Drag("Tower1", "Place1/TowerPlace");
        player.Tap("Place1/TowerPlace");
        Assert.NotNull(GameObject.Find("InfoWindow(Clone)"));

        // A press and release on the map at 300,300 closes the window, and the place can open it
        // again afterwards.
        player.Hold(300, 300);
        player.Release(300, 300);
        Host.Step(Host.FrameTime);

        Assert.Null(GameObject.Find("InfoWindow(Clone)"));
        player.Tap("Place1/TowerPlace");
        Assert.NotNull(GameObject.Find("InfoWindow(Clone)"));
    }

    [Fact]
    public void PauseStopsTimeResumeRestartsItAndTheSpeedButtonsChangeIt()
    {
        Player player = Level2(0);

        player.Tap("Pause");
        Assert.NotNull(GameObject.Find("PauseWindow"));
        Assert.Equal(0f, Time.timeScale);
        float timer = GameVars.waveDelayTimer;
        Host.Run(5);
        // With timeScale 0 the wave timer does not move through five seconds of run.
        Assert.Equal(timer, GameVars.waveDelayTimer);
        player.Tap("Resume");
        Assert.Null(GameObject.Find("PauseWindow"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameVars.PauseCheck);

        player.Tap("Fast");
        player.Tap("Fast");
        // Two Fast taps take the speed to 3, and Slow then leaves it at 3.
        Assert.Equal(3f, Navigation.timeScaling);
        player.Tap("Slow");
        Assert.Equal(3f, Navigation.timeScaling);

        player.Tap("Pause");
        player.Tap("PauseWindow/Restart");
        // Restart reloads level 2, sets timeScale and the speed back to 1, and starts the wave
        // timer over below the cooldown.
        Host.Run(1);
        Assert.Equal("Level 2", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, Navigation.timeScaling);
        Assert.True(GameVars.waveDelayTimer < GameVars.waveCooldown);
    }

    [Fact]
    public void Level1EndsAfterItsThreeWavesWithTwoStarsWhenSomeEnemiesPassed()
    {
        Player player = Session.Start("isTutOver=1", "passLevel=2", "firstLaunch=5");
        Session.Level("Level 1");
        // Four taps with 50 seconds each: level 1 has three waves, so the fourth tap brings none.
        // With no towers all 9 enemies pass, the win gives two stars and the two-star money, and
        // passLevel stays 2.
        for (int wave = 0; wave < 4; wave++)
        {
            player.Tap("NextWave");
            Host.Run(50);
        }

        Assert.Equal(3, GameVars.waveNumber);
        Assert.Equal(9, GameVars.passedEnemies);
        Assert.NotNull(GameObject.Find("WinWindow"));
        Assert.Equal(BuyInfo.MoneyForWinTwoStar, AddPrefs.GetMoney());
        Assert.Equal(2, PlayerPrefs.GetInt("Stars1"));
        Assert.Equal(2, PlayerPrefs.GetInt("passLevel"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AWinPaysByStarsAndRaisesTheLevelsPassed()
    {
        Player player = Level2(0);
        // Forces an end state: wave 10, one passed enemy and 9 base life. One frame later the
        // level is won with one star, passLevel is 3, activeLevel is 2, and Next loads Level 3.
        GameVars.waveNumber = 10;
        GameVars.passedEnemies = 1;
        GameVars.BaseLife = 9;
        Host.Step(Host.FrameTime);

        Assert.NotNull(GameObject.Find("WinWindow"));
        Assert.True(GameVars.isOver);
        Assert.Equal(BuyInfo.MoneyForWinOneStar, AddPrefs.GetMoney());
        Assert.Equal(1, PlayerPrefs.GetInt("Stars2"));
        Assert.Equal(3, PlayerPrefs.GetInt("passLevel"));
        Assert.Equal(2, ChangeLevel.activeLevel);

        player.Tap("WinWindow/Next");
        Host.Run(0.1f);
        Assert.Equal("Level 3", Application.loadedLevelName);
    }

    [Fact]
    public void ALostLevelPaysNothing()
    {
        Level2(0);
        // BaseLife 1 with 5 passed at wave 10 still counts as a win. A second Level2 call starts
        // over, and BaseLife 0 then loses, with no win window, no money and no stars saved.
        GameVars.BaseLife = 1;
        GameVars.passedEnemies = 5;
        GameVars.waveNumber = 10;
        Host.Step(Host.FrameTime);
        Assert.NotNull(GameObject.Find("WinWindow"));

        Level2(0);
        GameVars.BaseLife = 0;
        Host.Step(Host.FrameTime);

        Assert.NotNull(GameObject.Find("LoseWindow"));
        Assert.Null(GameObject.Find("WinWindow"));
        Assert.Equal(0, AddPrefs.GetMoney());
        Assert.Equal(0, PlayerPrefs.GetInt("Stars2"));
    }
}
