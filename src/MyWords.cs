/*
 * Holds inspector references to UI labels for menus, tutorial pages, the in-game HUD, turret
 * stats, the bonus shop and purchase texts, plus a chosen localization that defaults to English.
 * SetLocal sorts a SystemLanguage into Chinese, one of eight other languages, or neither. Its
 * parameter shadows the static language field, so SetLocal reads only its argument and leaves the
 * field unchanged.
 */
using UnityEngine;

public class MyWords : MonoBehaviour 
{
    public UILabel SelectLevel, Options, Tutorial;
    public UILabel TutorialStep1, TutorialStep2, TutorialStep3;
    public UILabel TutorialPage1, TutorialPage1_2, TutorialPage2_1, TutorialPage2_2, TutorialPage2_3, TutorialPage2_4, TutorialPage3_1, TutorialPage3_2, TutorialPage3_3;
    public UILabel NextWave, BaseLife, Money, TowerSpot, TimeControl;
    public UILabel EnemiesCount;
    public UILabel Lose, Win, Pause, TimeSpeed, LevelNextWave;
    public UILabel Wave, LastWave, Infinite;
    public UILabel Attack, Distance, Ammo, Level;
    public UILabel BonusShopLabel, BonusShopDescLabel, BombDesclabel, IceDescLabel, AuraDescLabel;
    public UILabel[] PurchaseTextLabel;
    public UILabel ResetTextLabel;
    public bool MULTI;
    public static SystemLanguage language;

    public SystemLanguage localization = SystemLanguage.English;

    void Awake()
    {
    }

    void Start()
    {
    }

    public static void SetLocal(SystemLanguage language)
    {
        if (language == SystemLanguage.Chinese) // Китайский
        {
        }
        else if ((language == SystemLanguage.Korean) // Корейский
            || (language == SystemLanguage.Japanese) // Японский
            || (language == SystemLanguage.Russian) // Русский
            || (language == SystemLanguage.German) // Немецкий
            || (language == SystemLanguage.French) // Французский
            || (language == SystemLanguage.Spanish) // Испанский
            || (language == SystemLanguage.Italian) // Итальянский
            || (language == SystemLanguage.Portuguese)) // Португальский
        {
        }
    }
}
