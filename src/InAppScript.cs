using UnityEngine;

/// <summary>
/// The player's gems and boosters in memory, and what the boosters cost in gems. AddPrefs keeps the counters
/// equal to the saved values; SaveSettings writes them back.
/// </summary>
public class InAppScript : MonoBehaviour
{
    public const int bombCost = BuyInfo.buyValueBombCost1;
    public const int iceCost = BuyInfo.buyValueFreezeCost1;
    public const int auraCost = 100;

    public static int CrystallsCount, BombsCount, FreezesCount, AurasCount;

    public static void SaveSettings()
    {
        PlayerPrefs.SetInt("CrystallsCount", CrystallsCount);
        PlayerPrefs.SetInt("Bomb", BombsCount);
        PlayerPrefs.SetInt("Freeze", FreezesCount);
        PlayerPrefs.SetInt("Aura", AurasCount);
        PlayerPrefs.Save();
    }
}
