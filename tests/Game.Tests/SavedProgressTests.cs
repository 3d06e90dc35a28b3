/*
 * Buys three boosters in the shop from inside Level 2, then restarts the game to check that the
 * purchases were saved. Session.Restart resets the statics but keeps the prefs file, so the counts
 * can only come from the saved prefs.
 */
using UnityEngine;
using Xunit;

public class SavedProgressTests
{
    [Fact]
    public void GemsAndBoostersBoughtInTheShopAreThereOnTheNextRun()
    {
        Player player = Session.Start("isTutOver=1", "passLevel=2", "CrystallsCount=500");
        Session.Level("Level 2");
        player.Tap("InfoPanel/Shop");
        player.Tap("BoostersTab");
        player.Tap("BoosterPanel/BombButton");
        player.Tap("BoosterPanel/IceButton");
        player.Tap("BoosterPanel/DamageButton");

        Session.Restart();

        // The run starts with 500 gems and the three purchases leave 200.
        Assert.Equal(200, AddPrefs.GetMoney());
        Assert.Equal(1, AddPrefs.GetBomb());
        Assert.Equal(1, AddPrefs.GetFreeze());
        Assert.Equal(1, InAppScript.AurasCount);
        Assert.Empty(Host.Errors);
    }
}
