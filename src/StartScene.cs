using UnityEngine;

/// <summary>
/// The menu scene's start: it picks the device kind by the screen's shape, and coming back from a level it
/// opens the levels window.
/// </summary>
public class StartScene : MonoBehaviour
{
    public enum stateMenu { mainMenu, changeLevel }

    public static stateMenu state;
    public static string currentDevice;

    public GameObject LevelsWindow, BackWindow;

    void Awake()
    {
        // A wide screen is an iPhone's; a 4:3 one an iPad's.
        currentDevice = (float)Screen.width / Screen.height > 1.5f ? "iphone" : "ipad";
    }

    void Start()
    {
        if (state == stateMenu.changeLevel)
        {
            LevelsWindow.SetActive(true);
            BackWindow.SetActive(false);
            Menu.curWindow = LevelsWindow;
            Navigation.State = Navigation.MenuStates.OnLevels;
        }
    }
}
