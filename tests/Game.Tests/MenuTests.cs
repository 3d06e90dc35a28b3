/*
 * Drives the menu with Player taps and checks the scene objects, time scale, prefs and statics
 * each action should leave behind. Each test begins with Session.Start, which writes a fresh prefs
 * file holding only the listed key=value lines, resets the game's statics and loads the Menu
 * scene. Session.Level reaches a level through Play and that level's button. A null from
 * GameObject.Find is the check for a closed window, and the longer flows end by expecting
 * Host.Errors to be empty.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void WindowsOpenAndBackReturnsSoThatTheyOpenAgain()
    {
        Player player = Session.Start();

        player.Tap("Options");
        Assert.NotNull(GameObject.Find("OptionsWindow"));
        player.Tap("OptionsWindow/Back");
        Assert.Null(GameObject.Find("OptionsWindow"));
        player.Tap("Play");
        Assert.NotNull(GameObject.Find("LevelsWindow"));
        player.Tap("LevelsWindow/Back");
        // Options is opened a second time after leaving the levels window, so closing one window
        // must not stop the next one from opening.
        player.Tap("Options");
        Assert.NotNull(GameObject.Find("OptionsWindow"));

        player.Tap("OptionsWindow/Back");
        // PurchaseButton toggles the shop: the first tap shows the shop window and its background,
        // and the second tap removes the window.
        player.Tap("PurchaseButton");
        Assert.NotNull(GameObject.Find("ShopWindow"));
        Assert.NotNull(GameObject.Find("ShopBackground"));
        player.Tap("PurchaseButton");
        Assert.Null(GameObject.Find("ShopWindow"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HelpWalksItsThreePagesAndClosesAfterTheLast()
    {
        Player player = Session.Start();

        player.Tap("Help");
        Assert.NotNull(GameObject.Find("TutorialWindow/Page1"));
        // While the tutorial is open the game is paused at time scale 0, and time scale is back at
        // 1 once the window closes after its last page.
        Assert.Equal(0f, Time.timeScale);
        player.Tap("NextPage");
        player.Tap("NextPage");
        Assert.NotNull(GameObject.Find("TutorialWindow/Page3"));
        player.Tap("PrevPage");
        Assert.NotNull(GameObject.Find("TutorialWindow/Page2"));
        // From page 2, two NextPage taps go past page 3, and the window closes instead of wrapping
        // back to page 1.
        player.Tap("NextPage");
        player.Tap("NextPage");
        Assert.Null(GameObject.Find("TutorialWindow"));
        Assert.Equal(1f, Time.timeScale);

        // Opening Help again starts on page 1, so the page reached last time does not carry over.
        player.Tap("Help");
        Assert.NotNull(GameObject.Find("TutorialWindow/Page1"));
    }

    [Fact]
    public void ThePanelButtonsSlideTheirPanelOutAndBack()
    {
        Player player = Session.Start("isTutOver=1", "tutorLevel2=1");
        Session.Level("Level 2");
        Transform panel = GameObject.Find("InfoPanel").transform, small = GameObject.Find("SmallInfoPanel").transform;

        player.Tap("PanelButton");
        player.Tap("SmallPanelButton");
        // One simulated second lets both slides finish, so the positions are read after the motion
        // and not right after the taps.
        Host.Run(1);
        Assert.Equal(1000f, panel.localPosition.x);
        Assert.Equal(835f, small.localPosition.x);
        Assert.Null(GameObject.Find("HelpArrow"));

        player.Tap("PanelButton");
        player.Tap("SmallPanelButton");
        Host.Run(1);
        // A second tap on each button slides its panel back to 300 and -250 and brings the
        // HelpArrow back.
        Assert.Equal(300f, panel.localPosition.x);
        Assert.Equal(-250f, small.localPosition.x);
        Assert.NotNull(GameObject.Find("HelpArrow"));
    }

    [Fact]
    public void SoundAndMusicButtonsFlipTheSettingShowItAndSaveIt()
    {
        Player player = Session.Start();
        player.Tap("Options");

        player.Tap("Sound");
        // Empty prefs start with sound off, so one tap turns it on; the flag, the volume, both
        // sprite names, the button's AudioSource volume and the saved pref must all agree.
        Assert.True(Navigation.SoundEnabled);
        Assert.Equal(1f, SoundMusic.soundVolume);
        Assert.Equal("on", GameObject.Find("Sound").GetComponent<UISprite>().spriteName);
        Assert.Equal("on", GameObject.Find("Sound").GetComponent<UIButton>().normalSprite);
        Assert.Equal(1f, GameObject.Find("Sound").GetComponent<AudioSource>().volume);
        Assert.Equal(2, PlayerPrefs.GetInt("Sound"));

        AudioSource music = UICamera.mainCamera.GetComponent<AudioSource>();
        // Music starts muted with empty prefs; two taps unmute it and mute it again, and the pref
        // ends at 1 for the muted state.
        Assert.True(music.mute);
        player.Tap("Music");
        Assert.False(music.mute);
        player.Tap("Music");
        Assert.True(music.mute);
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
    }

    [Fact]
    public void TheSoundSettingIsReadBackOnTheNextRun()
    {
        // Sound=2 starts the run with sound on, so this tap turns it off and saves 1.
        Player player = Session.Start("Sound=2");
        player.Tap("Options");
        player.Tap("Sound");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));

        // Restart resets the statics but keeps the prefs file, so the off state here can only come
        // from the saved pref being read back.
        Session.Restart().Tap("Options");

        Assert.False(Navigation.SoundEnabled);
        Assert.Equal(0f, SoundMusic.soundVolume);
        Assert.Equal("off", GameObject.Find("Sound").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void ALevelItemShowsItsNumberAndStarsAndItsStartButtonLoadsTheLevel()
    {
        // With Stars3=2, level 3's info panel shows star2 but not star3.
        Player player = Session.Start("Stars3=2");
        player.Tap("Play");

        player.Tap("LevelItem3");

        Assert.Equal("level3", GameObject.Find("LevelNum").GetComponent<UI2DSprite>().sprite2D.name);
        Assert.NotNull(GameObject.Find("LevelInfoPanel/star2"));
        Assert.Null(GameObject.Find("LevelInfoPanel/star3"));
        // StartButton first goes to LoadingScene, and one more frame moves on to Level 3.
        player.Tap("StartButton");
        Assert.Equal("LoadingScene", Application.loadedLevelName);
        Host.Step(Host.FrameTime);
        Assert.Equal("Level 3", Application.loadedLevelName);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LevelButtonsLoadTheirLevelAndTheMenuButtonComesBackToTheLevels()
    {
        Player player = Session.Start("isTutOver=1");
        // Unlike the first run in OnAFirstRunTheMenuPointsAtLevel1, TutWindowIpad is absent when
        // isTutOver is 1.
        Assert.Null(GameObject.Find("TutWindowIpad"));

        Session.Level("Level 4");
        Assert.Equal("Level 4", Application.loadedLevelName);
        player.Tap("Pause");
        // One frame after the pause menu's Menu button, the Menu scene is loaded with time scale
        // back at 1, and it reopens on the levels window with Navigation.State at OnLevels rather
        // than on the title.
        player.Tap("PauseWindow/Menu");
        Host.Step(Host.FrameTime);

        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(GameObject.Find("LevelsWindow"));
        Assert.Equal(Navigation.MenuStates.OnLevels, Navigation.State);
    }

    [Fact]
    public void OnAFirstRunTheMenuPointsAtLevel1()
    {
        Session.Start().Tap("Play");

        Assert.NotNull(GameObject.Find("TutWindowIpad"));
        Assert.Equal(10, GameObject.Find("LevelItem1").GetComponent<UI2DSprite>().depth);
    }

    [Fact]
    public void NextAfterLevel6LoadsLevel7()
    {
        Player player = Session.Start("isTutOver=1", "passLevel=7");
        Session.Level("Level 6");
        // Setting waveNumber to 10 and stepping one frame brings up the WinWindow, and its Next
        // button needs a tenth of a second to load Level 7.
        GameVars.waveNumber = 10;
        Host.Step(Host.FrameTime);

        player.Tap("WinWindow/Next");
        Host.Run(0.1f);

        Assert.Equal("Level 7", Application.loadedLevelName);
    }

    [Fact]
    public void AnUnsupportedDeviceLanguageFallsBackToEnglish()
    {
        // The UI culture is restored in finally, so later tests do not run under ru-RU even when
        // an assertion fails.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
            Session.Start("isTutOver=1");
            // With ru-RU set, Application.systemLanguage reports Russian, yet the level 2 title is
            // expected to read Training, the English text.
            Assert.Equal(SystemLanguage.Russian, Application.systemLanguage);
            Session.Level("Level 2");
            Assert.Equal("Training", GameObject.Find("TutorialWindow/Title").GetComponent<UILabel>().text);
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }
}
