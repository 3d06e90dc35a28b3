/*
 * Keeps three PlayerPrefs integer counters: "CrystallsCount", "Freeze" and "Bomb". Every write is
 * mirrored into a static count on InAppScript, so anything reading InAppScript sees the stored
 * value. Each Add or Debet method reads the stored value, writes the sum or difference, then reads
 * the result back into the mirror. LoadSettings fills all the mirrors from storage in one pass,
 * including an "Aura" count.
 */
using UnityEngine;

public class AddPrefs : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public static int GetMoney()
    {
        // PlayerPrefs.GetInt returns 0 for a key that was never written, so a fresh install starts
        // with zero money.
        return PlayerPrefs.GetInt("CrystallsCount");
    }

    public static int GetFreeze()
    {
        return PlayerPrefs.GetInt("Freeze");
    }

    public static int GetBomb()
    {
        return PlayerPrefs.GetInt("Bomb");
    }

    public static void SetMoney(int _amount)
    {
        PlayerPrefs.SetInt("CrystallsCount", _amount);
        // Reading the value back from PlayerPrefs keeps the mirror equal to what storage now
        // holds.
        InAppScript.CrystallsCount = PlayerPrefs.GetInt("CrystallsCount");
    }

    public static void AddMoney(int _amount)
    {
        PlayerPrefs.SetInt("CrystallsCount", PlayerPrefs.GetInt("CrystallsCount") + _amount);
        InAppScript.CrystallsCount = PlayerPrefs.GetInt("CrystallsCount");
    }

    public static void DebetMoney(int _amount)
    {
        // The difference is stored as is, with no lower bound: with 3 stored, DebetMoney(5) stores
        // -2.
        PlayerPrefs.SetInt("CrystallsCount", PlayerPrefs.GetInt("CrystallsCount") - _amount);
        InAppScript.CrystallsCount = PlayerPrefs.GetInt("CrystallsCount");
    }

    public static void AddFreeze(int _amount)
    {
        PlayerPrefs.SetInt("Freeze", PlayerPrefs.GetInt("Freeze") + _amount);
        InAppScript.FreezesCount = PlayerPrefs.GetInt("Freeze");
    }

    public static void DebetFreeze(int _amount)
    {
        PlayerPrefs.SetInt("Freeze", PlayerPrefs.GetInt("Freeze") - _amount);
        InAppScript.FreezesCount = PlayerPrefs.GetInt("Freeze");
    }

    public static void AddBoom(int _amount)
    {
        PlayerPrefs.SetInt("Bomb", PlayerPrefs.GetInt("Bomb") + _amount);
        InAppScript.BombsCount = PlayerPrefs.GetInt("Bomb");
    }

    public static void DebetBoom(int _amount)
    {
        PlayerPrefs.SetInt("Bomb", PlayerPrefs.GetInt("Bomb") - _amount);
        InAppScript.BombsCount = PlayerPrefs.GetInt("Bomb");
    }

    public static void LoadSettings()
    {
        print("Load settings.");
        InAppScript.CrystallsCount = PlayerPrefs.GetInt("CrystallsCount");
        print("gems: " + InAppScript.CrystallsCount);
        InAppScript.BombsCount = PlayerPrefs.GetInt("Bomb");
        InAppScript.FreezesCount = PlayerPrefs.GetInt("Freeze");
        // Unlike the other three keys, "Aura" is only read here; no method in this class writes
        // it.
        InAppScript.AurasCount = PlayerPrefs.GetInt("Aura");
    }
}
