using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The level's shared state, on "_GM". The statics outlive a scene load, so Awake sets every one back for the
/// new level from the fields the scene sets. Update runs the wave timer and ends the level.
/// </summary>
public class GameVars : MonoBehaviour
{
    public enum MouseStates { Default, Placing }

    public GameObject[] Towers;
    public GameObject Coin;
    public GameObject[] Path, Path2, FlyPath;
    public float StartLife = 20f;
    public float WaveCooldown = 30f;
    public SpawnerAI Spawner;
    public GameObject WinWindow, LoseWindow;

    public static List<GameObject> EnemyList = new List<GameObject>();
    public static List<GameObject> TurretsList = new List<GameObject>();
    public static List<GameObject> Places = new List<GameObject>();
    public static GameObject[] SpawnPoints;
    public static GameObject[] ArrayOfTowers;
    public static GameObject CoinPrefab;
    public static GameObject CurrentTower;
    public static int EnemyCount, TurretCount, killedEnemies, passedEnemies, hardLevelWavesCount, waveNumber;
    public static float BaseLife, waveDelayTimer, waveCooldown;
    public static float moneyKoef, levelKoef, levelSpeedKoef, levelUpdateKoef;
    public static bool isOver, PauseCheck, MenuCheck, isTowerPlaced;
    public static MouseStates mouseState;

    void Awake()
    {
        EnemyList = new List<GameObject>();
        TurretsList = new List<GameObject>();
        Places = new List<GameObject>(GameObject.FindGameObjectsWithTag("towerplace"));
        ArrayOfTowers = Towers;
        CoinPrefab = Coin;
        EnemyAI.CommonPath = Path;
        EnemyAI.CommonPath2 = Path2;
        EnemyAI.FlyPath = FlyPath;
        CurrentTower = null;
        EnemyCount = TurretCount = killedEnemies = passedEnemies = hardLevelWavesCount = waveNumber = 0;
        BaseLife = StartLife;
        waveCooldown = WaveCooldown;
        // The first wave comes after a full cooldown.
        waveDelayTimer = waveCooldown;
        moneyKoef = levelKoef = levelSpeedKoef = levelUpdateKoef = 1f;
        isOver = PauseCheck = MenuCheck = isTowerPlaced = false;
        mouseState = MouseStates.Default;
        Time.timeScale = 1;
    }

    void Update()
    {
        if (isOver)
            return;

        // During the tutorial, Level 1's steps release its waves instead of the timer.
        if (Application.loadedLevelName != "Level 1" || PlayerPrefs.GetInt("isTutOver") != 0)
            waveDelayTimer -= Time.deltaTime * Navigation.timeScaling;

        if (BaseLife <= 0)
        {
            isOver = true;
            LoseWindow.SetActive(true);
        }
        else if (Application.loadedLevelName != "HardLevel" && waveNumber >= Spawner.waveAmount.Length && EnemyCount == 0)
        {
            Win();
        }
    }

    /// <summary>
    /// Stars: 3 when no enemy passed, 2 with at least half the base life left, else 1. They pay
    /// BuyInfo.MoneyForWin*Star, and the best stars of the level are kept for its level item.
    /// </summary>
    void Win()
    {
        isOver = true;
        int level = int.Parse(Regex.Match(Application.loadedLevelName, @"\d").Value);
        int stars = passedEnemies == 0 ? 3 : BaseLife >= StartLife / 2 ? 2 : 1;

        AddPrefs.AddMoney(stars == 3 ? BuyInfo.MoneyForWinThreeStar : stars == 2 ? BuyInfo.MoneyForWinTwoStar : BuyInfo.MoneyForWinOneStar);
        if (PlayerPrefs.GetInt("passLevel") < level + 1)
            PlayerPrefs.SetInt("passLevel", level + 1);
        PlayerPrefs.SetInt("Stars" + level, Math.Max(stars, PlayerPrefs.GetInt("Stars" + level)));
        PlayerPrefs.SetInt("isTutOver", 1);
        PlayerPrefs.Save();

        // Next goes on from this level.
        ChangeLevel.activeLevel = level;
        ChangeLevel.countStar = stars;
        WinWindow.SetActive(true);
    }
}
