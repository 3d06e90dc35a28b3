/*
 * Checks the game's ad flow by starting sessions, tapping buttons and counting what the ad
 * callbacks print to the console. It covers the banner and interstitial loading at start, the
 * 75-second spacing of interstitials across level starts, and the booster reward for a watched
 * video, with the paid flag on and with interstitials turned off.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AdsTests
{
    /// <summary>What the game prints while the action runs.</summary>
    static string Printed(Action action)
    {
        // The previous writer is kept and put back in finally, so an action that throws still
        // leaves Console.Out as it was.
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try { action(); }
        finally { Console.SetOut(console); }
        return printed.ToString();
    }

    static int Count(string text, string line)
    {
        // The line is escaped so that its dots and parentheses match literally, and matches are
        // counted without overlap.
        return Regex.Matches(text, Regex.Escape(line)).Count;
    }

    static void StartLevel1(Player player)
    {
        // Each call enters level 1 and leaves through the pause menu, so calling it again starts
        // the level anew. The 0.1-second runs advance game time between the taps.
        player.Tap("LevelItem1");
        player.Tap("StartButton");
        Host.Run(0.1f);
        player.Tap("Pause");
        player.Tap("PauseWindow/Menu");
        Host.Run(0.1f);
    }

    [Fact]
    public void TheBannerShowsAnInterstitialComesOncePer75SecondsAndAVideoRewardsBoosters()
    {
        Player player = null;
        string start = Printed(() => player = Session.Start("isTutOver=1"));
        Assert.Contains("HandleAdLoaded event received.", start);
        Assert.Contains("HandleAdOpened event received", start);
        Assert.Contains("HandleInterstitialLoaded event received.", start);

        player.Tap("Play");
        // Two starts back to back fall inside one 75-second window, so only one interstitial
        // opens. After Host.Run(75), the next start opens one again.
        string ads = Printed(() => { StartLevel1(player); StartLevel1(player); });
        Assert.Equal(1, Count(ads, "HandleInterstitialOpened event received"));
        Host.Run(75);
        Assert.Equal(1, Count(Printed(() => StartLevel1(player)), "HandleInterstitialOpened event received"));

        player.Tap("LevelsWindow/Back");
        player.Tap("WatchVideo");
        Assert.Equal(1, AddPrefs.GetBomb());
        Assert.Equal(1, AddPrefs.GetFreeze());
        Assert.Contains("Reward based video ad is not ready yet", Printed(() => player.Tap("WatchVideo")));
        Assert.Equal(1, AddPrefs.GetBomb());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void APaidGameShowsNoBannerAndNoInterstitialAndWithInterstitialsTurnedOffAVideoStillRewards()
    {
        Player player = null;
        string start = Printed(() => player = Session.Start("isTutOver=1", "buy=1"));
        Assert.DoesNotContain("HandleAdOpened", start);

        player.Tap("Play");
        Assert.DoesNotContain("HandleInterstitialOpened", Printed(() => StartLevel1(player)));
        player.Tap("LevelsWindow/Back");
        player.Tap("WatchVideo");
        Assert.Equal(1, AddPrefs.GetBomb());

        player = Session.Restart(() => DontDestroy.Instance.dontShowInterstitial = true);
        // The count is read after the restart, so the check covers only this video's reward,
        // whatever the first session left behind.
        int bombs = AddPrefs.GetBomb();
        player.Tap("WatchVideo");
        Assert.Equal(bombs + 1, AddPrefs.GetBomb());
        Assert.Empty(Host.Errors);
    }
}
