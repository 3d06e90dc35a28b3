using UnityEngine;

/// <summary>
/// The app-wide object, kept across scenes: the first one stays and later copies go. At startup it loads the
/// saved counters and picks the language of the words.
/// </summary>
public class DontDestroy : MonoBehaviour
{
    public static DontDestroy Instance;

    public bool isAndroid;
    public bool dontShowInterstitial;

    void Awake()
    {
        if (Instance != null)
        {
            // Turned off first, so that the copy's other scripts never wake.
            gameObject.SetActive(false);
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        AddPrefs.LoadSettings();
    }

    void Start()
    {
        WordsSelectLanguage.SetWords(Words.Localizations);
    }
}
