using UnityEngine;

/// <summary>
/// On "_GM" in every scene: the menu's window state, the side panels, the game speed, the sound and music
/// settings, and pause.
/// </summary>
public class Navigation : MonoBehaviour
{
    public enum MenuStates { Root, OnLevels, OnOptions, OnMenu }
    public enum PanelStates { Open, Close }

    public static float timeScaling = 1f;
    public static MenuStates State;
    public static PanelStates panelState, smallPanelState;
    public static bool MusicEnabled, SoundEnabled;
    /// <summary>Set by the first start of Level 1; that level then gives the gems for the tutorial's first tower.</summary>
    public static bool FirstLaunch;

    public GameObject pauseWindow;

    void Awake()
    {
        timeScaling = 1f;
        State = MenuStates.Root;
        panelState = PanelStates.Open;
        smallPanelState = PanelStates.Open;
        // Read as Menu.Start reads them: 2 is on, anything else off.
        MusicEnabled = PlayerPrefs.GetInt("Music") == 2;
        SoundEnabled = PlayerPrefs.GetInt("Sound") == 2;

        if (FirstLaunch)
        {
            FirstLaunch = false;
            AddPrefs.AddMoney(100);
            InAppScript.SaveSettings();
        }
    }

    /// <summary>Shows the pause window and stops time, or hides it and lets time run again.</summary>
    public void Pause()
    {
        if (!GameVars.PauseCheck)
        {
            pauseWindow.SetActive(true);
            pauseWindow.GetComponent<UIAnimations>().PauseAnimation();
        }
        else
        {
            pauseWindow.SetActive(false);
            Time.timeScale = 1;
            GameVars.PauseCheck = false;
            GameVars.MenuCheck = false;
        }
    }
}
