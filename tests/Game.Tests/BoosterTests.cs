/*
 * Drives the boosters of level 2 (bomb, ice, aura, the cooldown reset and the booster shop) and
 * checks charges kept in player prefs, gems, enemy state and tower stats as game time runs. Each
 * test begins with Level2, which marks the tutorial and earlier levels done, opens level 2, calls
 * the first wave and lets it walk for 12 seconds so that enemies are on the map.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoosterTests
{
    static Player Level2(params string[] prefs)
    {
        // Extra prefs are appended after the defaults. For example, Level2("Bomb=1") starts with
        // isTutOver=1, passLevel=3, tutorLevel2=1 and Bomb=1.
        Player player = Session.Start(new[] { "isTutOver=1", "passLevel=3", "tutorLevel2=1" }.Concat(prefs).ToArray());
        Session.Level("Level 2");
        player.Tap("NextWave");
        Host.Run(12);
        return player;
    }

    static Vector3 Enemy()
    {
        // The first listed enemy's local position, which the tests use as the point for Hold and
        // Release.
        return GameVars.EnemyList[0].transform.localPosition;
    }

    /// <summary>Arms the booster, then holds on the map at the point and lets go there.</summary>
    static void Drop(Player player, string booster, float x, float y)
    {
        player.Tap(booster);
        // Game time moves 0.1 seconds between arming and the press, and a full second after the
        // release so the booster can act.
        Host.Run(0.1f);
        player.Hold(x, y);
        player.Release(x, y);
        Host.Run(1);
    }

    [Fact]
    public void ABombDroppedOnTheWaveKillsItAndItsLastChargeComesBackAfterTheCooldown()
    {
        Player player = Level2("Bomb=1");
        Vector3 target = Enemy();

        player.Tap("BonusBomb");
        Host.Run(0.1f);
        player.Hold(target.x, target.y);
        // While the press is held, an object named pricel exists, and it is gone after the
        // release.
        Assert.NotNull(GameObject.Find("pricel"));
        player.Release(target.x, target.y);
        Host.Run(1);

        Assert.True(GameVars.killedEnemies > 0);
        Assert.Equal(0, AddPrefs.GetBomb());
        Assert.Null(GameObject.Find("pricel"));
        Assert.False(GameObject.Find("BonusBomb").GetComponent<Collider>().enabled);
        // Thirty seconds covers the cooldown: the charge is back and the button's collider is
        // enabled again.
        Host.Run(30);
        Assert.Equal(1, AddPrefs.GetBomb());
        Assert.True(GameObject.Find("BonusBomb").GetComponent<Collider>().enabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ABombFarFromTheEnemiesHarmsNone()
    {
        Player player = Level2("Bomb=2");
        Vector3 target = Enemy();

        // Mirroring the enemy's coordinates through the origin gives a point away from the wave.
        // With Bomb=2 the drop still uses one charge, leaving 1, and the button stays enabled
        // because a charge remains.
        Drop(player, "BonusBomb", -target.x, -target.y);

        Assert.Equal(0, GameVars.killedEnemies);
        Assert.All(GameVars.EnemyList, e => Assert.Equal(e.GetComponent<EnemyHP>().maxHP, e.GetComponent<EnemyHP>().curHP));
        Assert.Equal(1, AddPrefs.GetBomb());
        Assert.True(GameObject.Find("BonusBomb").GetComponent<Collider>().enabled);
    }

    [Fact]
    public void IceStopsTheEnemiesInReachForFourSeconds()
    {
        Player player = Level2("Freeze=1");
        Vector3 target = Enemy();
        EnemyAI frozen = GameVars.EnemyList[0].GetComponent<EnemyAI>();

        Drop(player, "BonusIce", target.x, target.y);
        Vector3 stopped = frozen.transform.localPosition;
        // Two seconds into the freeze the enemy has speed 0 and has not moved. Two seconds more
        // restore BaseSpeed and it walks again.
        Host.Run(2);

        Assert.Equal(0f, frozen.CurrentSpeed);
        Assert.Equal(stopped, frozen.transform.localPosition);
        Assert.Equal(0, AddPrefs.GetFreeze());
        Host.Run(2);
        Assert.Equal(frozen.BaseSpeed, frozen.CurrentSpeed);
        Assert.NotEqual(stopped, frozen.transform.localPosition);
    }

    [Fact]
    public void ResetCooldownsClearsThemForAHundredGemsAndChargesNothingWhenNoneIsCooling()
    {
        Player player = Level2("Bomb=1", "CrystallsCount=150");
        // No booster is cooling yet, so the reset takes no gems and 150 stays 150.
        player.Tap("ResetCooldowns");
        Assert.Equal(150, AddPrefs.GetMoney());

        Vector3 target = Enemy();
        Drop(player, "BonusBomb", target.x, target.y);
        int gems = AddPrefs.GetMoney();
        // Once the bomb is spent, the reset costs 100 gems and re-enables the button at once.
        // Host.Run(31) then shows the spent charge is not given back, so Bomb stays 0.
        player.Tap("ResetCooldowns");

        Assert.Equal(gems - 100, AddPrefs.GetMoney());
        Assert.True(GameObject.Find("BonusBomb").GetComponent<Collider>().enabled);
        Host.Run(31);
        Assert.Equal(0, AddPrefs.GetBomb());
    }

    [Fact]
    public void TheAuraDoublesDamageAndSpeedsAttacksForTenSeconds()
    {
        Player player = Level2("Aura=1", "CrystallsCount=50");
        player.Drag("Tower1", "Place1/TowerPlace");
        TurretAI tower = GameVars.TurretsList[0].GetComponent<TurretAI>();

        // The aura uses its one charge and raises Damage from 10 to 20 and attackSpeed from 30 to
        // 45. Ten seconds later both are back and the aura object is inactive.
        player.Tap("BonusAura");

        Assert.Equal(20f, tower.Damage);
        Assert.Equal(45f, tower.attackSpeed);
        Assert.Equal(0, PlayerPrefs.GetInt("Aura"));
        Host.Run(10);
        Assert.Equal(10f, tower.Damage);
        Assert.Equal(30f, tower.attackSpeed);
        Assert.False(tower.BonusAura.activeSelf);
    }

    [Fact]
    public void TheShopOpensPausedAndSellsBoostersForGems()
    {
        Player player = Level2("CrystallsCount=250");

        player.Tap("InfoPanel/Shop");
        // The shop pauses the game with timeScale 0. The two boosters bought together take 200
        // gems, from 250 to 50, and DamageButton then buys nothing with 50 left. Closing the shop
        // restores timeScale 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("MoneyPanel"));
        player.Tap("BoostersTab");
        player.Tap("BombButton");
        player.Tap("IceButton");
        Assert.Equal(1, AddPrefs.GetBomb());
        Assert.Equal(1, AddPrefs.GetFreeze());
        Assert.Equal(50, AddPrefs.GetMoney());
        player.Tap("DamageButton");
        Assert.Equal(0, InAppScript.AurasCount);
        Assert.Equal(50, AddPrefs.GetMoney());

        player.Tap("InfoPanel/Shop");
        Assert.Null(GameObject.Find("ShopWindow"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ABoosterButtonWithNoChargesOpensTheShopAtItsBoosters()
    {
        Player player = Level2();

        // With no Freeze charge, tapping the ice button opens the shop, paused, straight at the
        // booster panel rather than the money panel.
        player.Tap("BonusIce");

        Assert.NotNull(GameObject.Find("BoosterPanel"));
        Assert.Null(GameObject.Find("MoneyPanel"));
        Assert.Equal(0f, Time.timeScale);
    }
}
