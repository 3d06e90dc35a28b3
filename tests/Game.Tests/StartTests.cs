/*
 * Checks the first menu of a fresh run: the scene name, the localized words, the device name ipad
 * with the 1024x768 screen that Session.Start sets, and that Play opens the levels window.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheMenuOpensWithItsWordsAndPlayOpensTheLevels()
    {
        Player player = Session.Start();

        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal("shop", GameObject.Find("Play").GetComponent<Menu>().shopLabel.text);
        Assert.Equal("Level", Words.GetWords("level"));
        Assert.Equal("ipad", StartScene.currentDevice);

        player.Tap("Play");

        Assert.NotNull(GameObject.Find("LevelsWindow"));
        Assert.Null(GameObject.Find("BackWindow"));
        Assert.Empty(Host.Errors);
    }
}
