/*
 * Drives a multi-purpose button script for menus and in-game controls: one component is placed on
 * many buttons, and each reacts according to its GameObject name (or tag) when pressed, via the
 * OnPress callback. Presses change scenes, open and close windows, toggle sound settings, spend
 * currency and arm power-ups. State is shared between button instances through static flags on
 * this class and on Navigation, GameVars, TutorialInGame and InAppScript. Bomb and ice buttons
 * also run a per-frame cooldown in Update: when their stock reaches zero, a reload image fills
 * over thirty seconds and then a free item is granted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Several behaviours depend on the exact scene object names, such as "Sound", "BonusBomb" or
/// "PanelButton", so renaming an object in the scene silently changes which branch runs.
/// </summary>
public class Menu : MonoBehaviour
{
    /// <summary>
    /// Seconds a bomb or ice button stays disabled before granting a free item; ShowCooldown
    /// divides elapsed time by this to get the fill fraction.
    /// </summary>
    private const float CooldownTime = 30f;
    /// <summary>
    /// Margin for float comparisons of the reload fill amount and of Time.timeScale.
    /// </summary>
    private const float Tolerance = 0.001f;

    public AudioClip[] Taps;
    public AudioSource SoundSource;
    public GameObject Panel1;
    public GameObject HelpArrow;
    public GameObject pauseWindow;
    public GameObject LevelsWindow;
    public GameObject OptionsWindow;
    public GameObject BackWindow;
    public GameObject ShopWindow;
    public GameObject[] LevelButtons;
    public GameObject LevelLabel;
    public GameObject TutorialWindow;
    public GameObject[] TutorialPages;
    public GameObject[] PowerUpButtons;
    public GameObject BonusSoundGameObject;
    public Sprite[] MusicSoundButtons;
    public Sprite OpenLevelImage;
    public UILabel SoundText;
    public GameObject ReloadImage;
    /// <summary>
    /// Scene names for the level list; Next builds names the same way from ChangeLevel.activeLevel.
    /// </summary>
    public static string[] LevelNames = {"Level 1", "Level 2", "Level 3", "Level 4", "Level 5", "Level 6", "Level 7", "HardLevel"};
    public GameObject BombRadius;
    /// <summary>
    /// Added to Navigation.timeScaling by the Fast and Slow buttons, so its sign must be set per
    /// button in the inspector.
    /// </summary>
    public float timeOffset;
    public static bool MenuChk;
    /// <summary>
    /// Bomb and freeze arming are static and therefore shared by every Menu instance; arming one
    /// clears the other, so at most one is set at a time.
    /// </summary>
    public static bool IsBombActive;
    public static bool IsFreezeActive;

    public GameObject uiRoots;

    public static GameObject curWindow;
    public static GameObject[] tmpObject;

    /// <summary>
    /// Seconds accumulated by Update while _isOnCooldown is set; reset to zero by
    /// TurnOffBonusButton and when the cooldown completes.
    /// </summary>
    private float _buttonCooldown;
    private bool _isOnCooldown;
    /// <summary>
    /// Parent position recorded when a slide panel is closed, so the next open tweens back to it;
    /// it stays Vector3.zero until the first close.
    /// </summary>
    private Vector3 openPosition;
    public UILabel shopLabel;
    public UILabel buyLabel2;

    /// <summary>
    /// Runs on load and again after each Sound or Music press, so everything here must be safe to
    /// repeat. Re-running it also clears IsBombActive, IsFreezeActive and this instance's cooldown
    /// flag.
    /// </summary>
    private void Start()
    {
        if (gameObject.name == "Play")
        {
            shopLabel.text = "shop"; // english
            buyLabel2.text = "buy gems"; //english
        }
        _isOnCooldown = false;
        
        IsBombActive = false;
        IsFreezeActive = false;

        // Replaces any inspector-assigned source with this object's own AudioSource; ClickSound
        // returns early when none exists.
        SoundSource = gameObject.GetComponent<AudioSource>();
        if (SoundSource != null)
            SoundSource.volume = SoundMusic.soundVolume;

        // PlayerPrefs value 2 means enabled (MuteCheck writes 1 or 2), so index 0 of
        // MusicSoundButtons is the enabled look and index 1 the disabled look. A missing key reads
        // as 0 and shows the disabled sprite.
        switch (gameObject.name)
        {
            case "Sound":
                if (PlayerPrefs.GetInt("Sound") == 2)
                {
                    gameObject.GetComponent<UIButton>().normalSprite = MusicSoundButtons[0].name;
                    gameObject.GetComponent<UIButton>().hoverSprite = MusicSoundButtons[0].name;
                    gameObject.GetComponent<UIButton>().disabledSprite = MusicSoundButtons[0].name;
                    gameObject.GetComponent<UIButton>().pressedSprite = MusicSoundButtons[0].name;
                    gameObject.GetComponent<UISprite>().spriteName = MusicSoundButtons[0].name;
                }
                else if (PlayerPrefs.GetInt("Sound") != 2)
                {
                    gameObject.GetComponent<UIButton>().normalSprite = MusicSoundButtons[1].name;
                    gameObject.GetComponent<UIButton>().hoverSprite = MusicSoundButtons[1].name;
                    gameObject.GetComponent<UIButton>().disabledSprite = MusicSoundButtons[1].name;
                    gameObject.GetComponent<UIButton>().pressedSprite = MusicSoundButtons[1].name;
                    gameObject.GetComponent<UISprite>().spriteName = MusicSoundButtons[1].name;
                }
                break;
            case "Music":
                if (PlayerPrefs.GetInt("Music") == 2)
                {
                    print("enable");
                    gameObject.GetComponent<UIButton>().normalSprite = MusicSoundButtons[0].name;
                    gameObject.GetComponent<UIButton>().hoverSprite = MusicSoundButtons[0].name;
                    gameObject.GetComponent<UIButton>().disabledSprite = MusicSoundButtons[0].name;
                    gameObject.GetComponent<UIButton>().pressedSprite = MusicSoundButtons[0].name;
                    gameObject.GetComponent<UISprite>().spriteName = MusicSoundButtons[0].name;
                }
                else if (PlayerPrefs.GetInt("Music") != 2)
                {
                    print("disable");
                    gameObject.GetComponent<UIButton>().normalSprite = MusicSoundButtons[1].name;
                    gameObject.GetComponent<UIButton>().hoverSprite = MusicSoundButtons[1].name;
                    gameObject.GetComponent<UIButton>().disabledSprite = MusicSoundButtons[1].name;
                    gameObject.GetComponent<UIButton>().pressedSprite = MusicSoundButtons[1].name;
                    gameObject.GetComponent<UISprite>().spriteName = MusicSoundButtons[1].name;
                }
                break;
        }
    }

    /// <summary>
    /// Each frame, checks whether a bomb or freeze was used and then advances any running cooldown.
    /// </summary>
    private void Update()
    {
        // The static flag is cleared as soon as it is seen, so only the first BonusBomb instance
        // that checks it in a frame reacts.
        if (MoveMap.isBombUsed && gameObject.name == "BonusBomb")
        {
            MoveMap.isBombUsed = false;
            InAppScript.SaveSettings();
            TurnOffBonusButton();
        }
        if (MoveMap.isFreezeUsed && gameObject.name == "BonusIce")
        {
            MoveMap.isFreezeUsed = false;
            InAppScript.SaveSettings();
            TurnOffBonusButton();
        }

        // With no cooldown running, the per-frame work stops here.
        if (!_isOnCooldown)
            return;

        _buttonCooldown += Time.deltaTime;
        // ShowCooldown returns zero when the cooldown finishes, which resets the accumulator.
        _buttonCooldown = ShowCooldown(_buttonCooldown);
    }

    /// <summary>
    /// Starts a cooldown only for a bomb or ice button whose stored count is zero. It disables the
    /// collider so presses are ignored and empties the reload image; Update then fills it back in.
    /// </summary>
    private void TurnOffBonusButton()
    {
        if (gameObject.name == "BonusBomb" && AddPrefs.GetBomb() == 0)
        {
            _isOnCooldown = true;
            gameObject.GetComponent<Collider>().enabled = false;
            ReloadImage.GetComponent<UI2DSprite>().fillAmount = 0;
            _buttonCooldown = 0;
        }

        if (gameObject.name == "BonusIce" && AddPrefs.GetFreeze() == 0)
        {
            _isOnCooldown = true;
            gameObject.GetComponent<Collider>().enabled = false;
            ReloadImage.GetComponent<UI2DSprite>().fillAmount = 0;
            _buttonCooldown = 0;
        }
    }

    /// <summary>
    /// Turns elapsed seconds into the reload fill and decides completion from the value read back.
    /// For example, 15 s gives 15/30 = 0.5; completion is reached when the fill is within 0.001 of
    /// 1.
    /// </summary>
    private float ShowCooldown(float time)
    {
        ReloadImage.GetComponent<UI2DSprite>().fillAmount = time / CooldownTime;

        if (Math.Abs(ReloadImage.GetComponent<UI2DSprite>().fillAmount - 1f) <= Tolerance)
        {
            _isOnCooldown = false;
            print("over");

            // A free item is granted only if the count is still zero, so a purchase made during
            // the cooldown is not topped up.
            if (gameObject.name == "BonusBomb" && AddPrefs.GetBomb() == 0)
                AddPrefs.AddBoom(1);

            if (gameObject.name == "BonusIce" && AddPrefs.GetFreeze() == 0)
                AddPrefs.AddFreeze(1);

            gameObject.GetComponent<Collider>().enabled = true;
            gameObject.GetComponent<UI2DSprite>().color = Color.white;
            ReloadImage.GetComponent<UI2DSprite>().fillAmount = 0;
            // Returning zero resets the caller's accumulator for the next cooldown.
            time = 0f;
        }
        return time;
    }

    /// <summary>
    /// Persists the Navigation toggles as 1 = off and 2 = on, the values Start checks to choose the
    /// button sprite.
    /// </summary>
    private void MuteCheck()
    {
        PlayerPrefs.SetInt("Music", !Navigation.MusicEnabled ? 1 : 2);
        PlayerPrefs.SetInt("Sound", !Navigation.SoundEnabled ? 1 : 2);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Picks a random tap clip; Random.Range with int bounds excludes the upper bound, so every
    /// index in Taps can come up.
    /// </summary>
    private void ClickSound()
    {
        int clip = UnityEngine.Random.Range(0, Taps.Length);
        if (SoundSource == null)
            return;

        SoundSource.clip = Taps[clip];
        SoundSource.Play();
    }

    /// <summary>
    /// NGUI press callback. Only press-down is handled, and the branch is chosen by this object's
    /// name, falling back to its tag.
    /// </summary>
    private void OnPress(bool isDown)
    {
        if (isDown)
        {
            if (GetComponent<AudioSource>() != null)
                ClickSound();

            switch (gameObject.name)
            {
                case "Pause":
                    // The pause button is ignored while a tutorial window is open; Resume has no
                    // such check.
                    if (!TutorialInGame.isOpenTutorialAllWindow)
                        GameObject.Find("_GM").GetComponent<Navigation>().Pause();
                    break;
                case "Resume":
                    GameObject.Find("_GM").GetComponent<Navigation>().Pause();
                    break;
                case "Menu":
                    // The menu state is set before loading the scene, and time scale is restored
                    // to 1 in case the game was paused.
                    StartScene.state = StartScene.stateMenu.changeLevel;
                    Application.LoadLevel("Menu");
                    Time.timeScale = 1;
                    break;
                case "Restart":
                    Application.LoadLevel(Application.loadedLevelName);
                    break;
                case "BonusBomb":
                    {
                        if (AddPrefs.GetBomb() > 0)
                        {
                            // Presses are ignored while a bomb is already armed. A second press
                            // while the radius is still visible hides it instead of re-arming.
                            if (!IsBombActive)
                            {
                                if (!BombRadius.activeInHierarchy)
                                {
                                    IsFreezeActive = false;
                                    // Arming the bomb is delayed by DelayClick, so IsBombActive is
                                    // still false when this press finishes.
                                    StartCoroutine(DelayClick("bomb"));
                                    BombRadius.transform.localPosition = UICamera.mainCamera.transform.localPosition;
                                }
                                else
                                    BombRadius.SetActive(false);
                            }
                        }
                        else if (PlayerPrefs.GetInt("isTutOver") != 0)
                        {
                            // The shop is opened through the "InfoPanel/Shop" button's own Menu,
                            // so its ShopWindow reference is the one that toggles.
                            GameObject.Find("InfoPanel/Shop").GetComponent<Menu>().OpenAndCloseShop();
                            GameObject.Find("shopPopup").GetComponent<ShopPopup>().ChangeBoosterPanel();
                        }
                    }
                    break;
                case "BonusIce":
                    {
                        if (AddPrefs.GetFreeze() > 0)
                        {
                            if (!IsFreezeActive)
                            {
                                // As with the bomb, arming freeze clears the bomb flag and only
                                // sets IsFreezeActive after the short delay.
                                IsBombActive = false;
                                StartCoroutine(DelayClick("freeze"));
                            }
                        }
                        else if (PlayerPrefs.GetInt("isTutOver") != 0)
                        {
                            GameObject.Find("InfoPanel/Shop").GetComponent<Menu>().OpenAndCloseShop();
                            GameObject.Find("shopPopup").GetComponent<ShopPopup>().ChangeBoosterPanel();
                        }
                    }
                    break;
                case "BonusAura":
                    if (InAppScript.AurasCount > 0)
                    {
                        TurnOffBonusButton();
                        // One aura is spent and saved before the ten-second boost coroutine
                        // starts.
                        InAppScript.AurasCount -= 1;
                        InAppScript.SaveSettings();
                        StartCoroutine(BonusAuraOnTowers(10.0f));
                    }
                    break;
                case "ResetCooldowns":
                    // Requires at least 100 currency to be held, but charges it only if at least
                    // one power-up button was actually cooling down (its collider disabled).
                    if (AddPrefs.GetMoney() >= 100)
                    {
                        bool anyReset = false;

                        foreach (GameObject button in PowerUpButtons.Where(button => !button.GetComponent<Collider>().enabled))
                        {
                            anyReset = true;
                            button.GetComponent<Collider>().enabled = true;
                            button.GetComponent<Menu>().ReloadImage.GetComponent<UI2DSprite>().fillAmount = 0;
                            button.GetComponent<UISprite>().color = Color.white;
                            // Clearing the other button's _isOnCooldown stops its Update from
                            // continuing the fill, so no free item is granted for that cooldown.
                            button.GetComponent<Menu>()._isOnCooldown = false;
                        }
                        if (anyReset)
                        {
                            AddPrefs.DebetMoney(100);
                        }
                    }
                    break;
                case "Shop":
                    {
                        if (!TutorialInGame.isOpenTutorialAllWindow)
                        {
                            OpenAndCloseShop();
                            // GameObject.Find only returns active objects, so the money panel is
                            // switched only when the popup is showing after the toggle.
                            if (GameObject.Find("shopPopup"))
                            {
                                GameObject.Find("shopPopup").GetComponent<ShopPopup>().ChangeMoneyPanel();
                            }
                        }
                    }
                    break;
                case "PurchaseButton":

                    if (!ShopWindow.activeInHierarchy)
                    {
                        // If the parent has no ShopBackground child, the exception from reading it
                        // is swallowed and only the shop window is toggled.
                        try
                        {
                            SwitchBoolean(gameObject.transform.parent.FindChild("ShopBackground").gameObject);
                        }
                        catch
                        {
                        }
                        SwitchBoolean(ShopWindow);
                    }
                    else
                        SwitchBoolean(ShopWindow);

                    break;
                case "Fast":
                case "Slow":
                    if (!TutorialInGame.isOpenTutorialAllWindow)
                    {
                        switch (gameObject.name)
                        {
                            case "Slow":
                                // Both buttons add timeOffset; the guards limit the range. For
                                // example, with -1 at 6, Slow gives 5 and then stops; with +1 at
                                // 8, Fast gives 9 and then stops.
                                if (Navigation.timeScaling > 5f)
                                    Navigation.timeScaling += timeOffset;
                                break;
                            case "Fast":
                                if (Navigation.timeScaling < 9f)
                                    Navigation.timeScaling += timeOffset;
                                break;
                        }
                    }
                    break;
                case "NextWave":
                    // Skipping to the next wave is allowed when no tutorial window is open, or
                    // when the second tutorial step is the one showing.
                    if (!TutorialInGame.isOpenTutorialAllWindow || TutorialInGame.isOpenSecondTutorial)
                    {
                        // Zeroing waveDelayTimer starts the next wave at once. This is allowed
                        // only in the last 20 seconds of the delay or when no enemies remain.
                        if (GameVars.waveDelayTimer <= 20f || GameVars.EnemyCount == 0)
                        {
                            GameVars.waveDelayTimer = 0f;
                            print("start");
                        }
                    }
                    // These lookups find only active objects, so they double as checks for whether
                    // the second tutorial step and its extra button are showing. Both are hidden
                    // and the tutorial flags are cleared, whichever NextWave button was pressed.
                    if (GameObject.Find("NextWave2"))
                    {
                        GameObject.Find("NextWave2").SetActive(false);
                    }
                    if (GameObject.Find("secondStep"))
                    {
                        TutorialInGame.isOpenTutorialAllWindow = false;
                        TutorialInGame.isOpenSecondTutorial = false;
                        GameObject.Find("secondStep").SetActive(false);
                    }
                    break;
                case "NextWave2":
                    if (!TutorialInGame.isOpenTutorialAllWindow || TutorialInGame.isOpenSecondTutorial)
                    {
                        if (GameVars.waveDelayTimer <= 20f || GameVars.EnemyCount == 0)
                        {
                            GameVars.waveDelayTimer = 0f;
                            print("start");
                            // Unlike NextWave, this button also tells the UI root's tutorial to
                            // close its second step when the wave is started.
                            uiRoots.GetComponent<TutorialInGame>().CloseSecondStepTutorial();
                        }
                    }
                    if (GameObject.Find("NextWave2"))
                    {
                        GameObject.Find("NextWave2").SetActive(false);
                    }
                    if (GameObject.Find("secondStep"))
                    {
                        TutorialInGame.isOpenTutorialAllWindow = false;
                        TutorialInGame.isOpenSecondTutorial = false;
                        GameObject.Find("secondStep").SetActive(false);
                    }
                    break;
                case "Next":
                    // Levels run 1 to 7 here. For example, activeLevel 3 becomes 4 and the loading
                    // scene is told to open "Level 4"; at 7 nothing loads.
                    if (ChangeLevel.activeLevel < 7)
                    {
                        ChangeLevel.activeLevel += 1;
                        LoadingScene.sceneName = "Level " + ChangeLevel.activeLevel;
                        SceneManager.LoadScene("LoadingScene");
                    }
                    else
                        print("gameOver");
                    break;
                case "Sound"://sound
                    Navigation.SoundEnabled = !Navigation.SoundEnabled;
                    MuteCheck();
                    // Start is re-run to swap the button sprite to match the new setting.
                    Start();
                    break;
                case "Music":
                    Navigation.MusicEnabled = !Navigation.MusicEnabled;
                    MuteCheck();
                    Start();
                    break;
                default:
                    // Level buttons are named after their scene, so the object name is passed
                    // straight to LoadLevel; this applies only in the Menu scene.
                    if (gameObject.tag == "levelbutton" && Application.loadedLevelName == "Menu")
                    {
                        // Storing 5 makes this first-launch branch run only once, because later
                        // checks see firstLaunch at 5.
                        if (gameObject.name == "Level 1" && PlayerPrefs.GetInt("firstLaunch") < 5)
                        {
                            Application.LoadLevel(gameObject.name);
                            Navigation.FirstLaunch = true;
                            PlayerPrefs.SetInt("firstLaunch", 5);
                            PlayerPrefs.Save();
                        }
                        else
                        {
                            Application.LoadLevel(gameObject.name);
                        }
                    }
                    else
                    {
                        switch (gameObject.name)
                        {
                            case "Play":
                                // Menu navigation is a small state machine: Play and Options open
                                // only from Root, and Back only leaves OnLevels or OnOptions.
                                if (Navigation.State == Navigation.MenuStates.Root)
                                {
                                    LevelsWindow.SetActive(true);
                                    BackWindow.SetActive(false);
                                    curWindow = LevelsWindow;
                                    Navigation.State = Navigation.MenuStates.OnLevels;
                                }
                                break;
                            case "Options":
                                if (Navigation.State == Navigation.MenuStates.Root)
                                {
                                    OptionsWindow.SetActive(true);
                                    BackWindow.SetActive(false);
                                    curWindow = OptionsWindow;
                                    Navigation.State = Navigation.MenuStates.OnOptions;
                                }
                                break;
                            case "Back":
                                if (Navigation.State == Navigation.MenuStates.OnOptions || Navigation.State == Navigation.MenuStates.OnLevels)
                                {
                                    // Back hides whichever window contains it, so the Back button
                                    // must be a direct child of the window it closes.
                                    gameObject.transform.parent.gameObject.SetActive(false);
                                    BackWindow.SetActive(true);
                                    Navigation.State = Navigation.MenuStates.Root;
                                }
                                break;
                            case "Help":
                                print("help");
                                TutorialWindow.GetComponent<Hints>().OpenHintPanel();
                                // Hints are shown with the game paused; every path that closes
                                // them sets timeScale back to 1.
                                Time.timeScale = 0f;
                                break;
                            case "Close":
                                TutorialWindow.GetComponent<Hints>().CloseHintPanel();
                                Time.timeScale = 1f;
                                break;
                            case "NextPage":
                                // The hint pages form a fixed three-page sequence. NextPage on the
                                // last page closes the panel; PrevPage on the first page does
                                // nothing.
                                if (TutorialPages[0].activeInHierarchy)
                                {
                                    TutorialPages[1].SetActive(true);
                                    TutorialPages[0].SetActive(false);
                                }
                                else if (TutorialPages[1].activeInHierarchy)
                                {
                                    TutorialPages[2].SetActive(true);
                                    TutorialPages[1].SetActive(false);
                                }
                                else
                                {
                                    TutorialWindow.GetComponent<Hints>().CloseHintPanel();
                                    Time.timeScale = 1f;
                                }
                                break;
                            case "PrevPage":
                                if (TutorialPages[1].activeInHierarchy)
                                {
                                    TutorialPages[0].SetActive(true);
                                    TutorialPages[1].SetActive(false);
                                }
                                else if (TutorialPages[2].activeInHierarchy)
                                {
                                    TutorialPages[1].SetActive(true);
                                    TutorialPages[2].SetActive(false);
                                }
                                break;
                            case "PanelButton":
                                if (Navigation.panelState == Navigation.PanelStates.Open)
                                {
                                    Navigation.panelState = Navigation.PanelStates.Close;
                                    // The current position is saved before sliding the panel off
                                    // to x = 1000, keeping y, so reopening tweens back to it over
                                    // half a second.
                                    openPosition = gameObject.transform.parent.localPosition;
                                    TweenPosition.Begin(gameObject.transform.parent.gameObject, 0.5f,
                                        new Vector2(1000f, gameObject.transform.parent.localPosition.y));
                                }
                                else
                                {
                                    Navigation.panelState = Navigation.PanelStates.Open;
                                    TweenPosition.Begin(gameObject.transform.parent.gameObject, 0.5f, openPosition);
                                }
                                // The help arrow flips with every panel press, opening or closing.
                                HelpArrow = SwitchBoolean(HelpArrow);
                                break;
                            case "SmallPanelButton":
                                {
                                    if (Navigation.smallPanelState == Navigation.PanelStates.Open)
                                    {
                                        Navigation.smallPanelState = Navigation.PanelStates.Close;
                                        openPosition = gameObject.transform.parent.localPosition;
                                        // The same slide as PanelButton, but with its own state
                                        // and an x of 835. Both share the openPosition field only
                                        // within one instance.
                                        TweenPosition.Begin(gameObject.transform.parent.gameObject, 0.5f,
                                            new Vector2(835f, gameObject.transform.parent.localPosition.y));
                                    }
                                    else
                                    {
                                        Navigation.smallPanelState = Navigation.PanelStates.Open;
                                        TweenPosition.Begin(gameObject.transform.parent.gameObject, 0.5f, openPosition);
                                    }
                                }
                                break;
                            default:
                                if (gameObject.tag == "bonusbutton")
                                {
                                    switch (gameObject.name)
                                    {
                                        case "BombButton":
                                            // The check is strictly greater than zero, so a
                                            // balance equal to the price cannot buy. For example,
                                            // money 50 against a cost of 50 leaves 0 and is
                                            // rejected.
                                            if (AddPrefs.GetMoney() - InAppScript.bombCost > 0)
                                            {
                                                AddPrefs.DebetMoney(InAppScript.bombCost);
                                                AddPrefs.AddBoom(1);
                                                InAppScript.SaveSettings();
                                            }
                                            break;
                                        case "IceButton":
                                            if (AddPrefs.GetMoney() - InAppScript.iceCost > 0)
                                            {
                                                AddPrefs.DebetMoney(InAppScript.iceCost);
                                                AddPrefs.AddFreeze(1);
                                                InAppScript.SaveSettings();
                                            }
                                            break;
                                        case "DamageButton":
                                            if (AddPrefs.GetMoney() - InAppScript.auraCost > 0)
                                            {
                                                AddPrefs.DebetMoney(InAppScript.auraCost);
                                                InAppScript.AurasCount += 1;
                                                InAppScript.SaveSettings();
                                            }
                                            break;

                                    }
                                    // Runs after any bonusbutton press, bought or not, so the
                                    // displayed crystal count is re-read from AddPrefs.
                                    InAppScript.CrystallsCount = AddPrefs.GetMoney();
                                }
                                break;
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Sets the chosen armed flag after 0.05 s instead of during the press that requested it. Any
    /// other string sets neither flag.
    /// </summary>
    private IEnumerator DelayClick(string _type)
    {
        yield return new WaitForSeconds(0.05f);
        if (_type == "freeze")
        {
            IsFreezeActive = true;
        }
        if (_type == "bomb")
        {
            IsBombActive = true;
        }
    }

    /// <summary>
    /// Does nothing when DontDestroy reports Android. Otherwise it toggles the shop and, outside
    /// the Menu scene, toggles the game pause with it, so each open and close pair leaves time
    /// running again.
    /// </summary>
    public void OpenAndCloseShop()
    {
        if (!DontDestroy.Instance.isAndroid)
        {
            SwitchBoolean(ShopWindow);
            if (gameObject.transform.parent.name == "SmallInfoPanel")
            {
                // Under the small info panel, the background colour tween is restarted from its
                // first frame on each toggle.
                var background = ShopWindow.transform.FindChild("Texture").gameObject;
                background.GetComponent<TweenColor>().ResetToBeginning();
                background.GetComponent<TweenColor>().PlayForward();
            }
            if (Application.loadedLevelName != "Menu")
            {
                SwitchTimeScale();
            }
        }
    }

    /// <summary>
    /// Stops every listed enemy and places an ice overlay on it, waits the given seconds, then
    /// restores BaseSpeed and hides the overlay.
    /// </summary>
    private IEnumerator FreezeAllEnemies(float time)
    {
        foreach (var enemy in GameVars.EnemyList)
        {
            var script = enemy.GetComponent<EnemyAI>();
            script.CurrentSpeed = 0;
            // The overlay is instantiated from the enemy's IceColb, and the field is then pointed
            // at the new instance, so the restore loop hides that instance.
            var obj = NGUITools.AddChild(enemy, script.IceColb);
            script.IceColb = obj;
            script.IceColb.transform.localPosition = Vector3.zero;
            // One depth above the enemy sprite keeps the ice drawn on top of it.
            script.IceColb.GetComponent<UI2DSprite>().depth = enemy.GetComponent<UISprite>().depth + 1;
            script.IceColb.SetActive(true);
        }
        var src = BonusSoundGameObject.transform.FindChild("FreezeSound").GetComponent<AudioSource>();
        src.volume = SoundMusic.soundVolume;
        src.Play();
        yield return new WaitForSeconds(time);
        // The list is read again after the wait, so this loop covers whatever enemies it holds at
        // that moment.
        foreach (var enemy in GameVars.EnemyList)
        {
            var script = enemy.GetComponent<EnemyAI>();
            script.CurrentSpeed = script.BaseSpeed;
            script.IceColb.SetActive(false);
        }
    }

    /// <summary>
    /// Temporarily boosts every tower, then restores the exact values recorded before the boost.
    /// </summary>
    IEnumerator BonusAuraOnTowers(float time)
    {
        // Per-tower snapshot: x holds attackSpeed and y holds Damage, keyed by the tower object.
        var originalStats = new Dictionary<GameObject, Vector2>();

        foreach (GameObject tower in GameVars.TurretsList)
        {
            originalStats[tower] = new Vector2(tower.GetComponent<TurretAI>().attackSpeed, tower.GetComponent<TurretAI>().Damage);
            tower.GetComponent<TurretAI>().BonusAura.SetActive(true);
            // For example, attack speed 2 and damage 10 become 3 and 20 for the duration.
            tower.GetComponent<TurretAI>().attackSpeed = tower.GetComponent<TurretAI>().attackSpeed * 1.5f;
            tower.GetComponent<TurretAI>().Damage = tower.GetComponent<TurretAI>().Damage * 2;
        }

        var src = BonusSoundGameObject.transform.FindChild("AuraSound").GetComponent<AudioSource>();
        src.volume = SoundMusic.soundVolume;
        src.Play();

        yield return new WaitForSeconds(time);


        foreach (GameObject tower in GameVars.TurretsList)
        {
            Vector2 stats;
            // Towers added during the boost have no snapshot and are skipped, so their unboosted
            // stats are left untouched.
            if (!originalStats.TryGetValue(tower, out stats))
                continue;
            tower.GetComponent<TurretAI>().BonusAura.SetActive(false);
            tower.GetComponent<TurretAI>().attackSpeed = stats.x;
            tower.GetComponent<TurretAI>().Damage = stats.y;
        }
    }

    /// <summary>
    /// Flips the object using activeInHierarchy, so an object under an inactive parent reads as off
    /// and is set active. The object is returned so callers can assign it back.
    /// </summary>
    private static GameObject SwitchBoolean(GameObject obj)
    {
        obj.SetActive(!obj.activeInHierarchy);
        return obj;
    }

    /// <summary>
    /// Pauses when time is running and resumes at normal speed when paused; any non-zero scale,
    /// such as 0.5, is treated as running and becomes 0.
    /// </summary>
    private void SwitchTimeScale()
    {
        if (Math.Abs(Time.timeScale) > Tolerance)
            Time.timeScale = 0;
        else if (Math.Abs(Time.timeScale) < Tolerance)
            Time.timeScale = 1;
    }
}
