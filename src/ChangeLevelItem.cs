using UnityEngine;

/// <summary>
/// A level item in the levels window: a tap picks its level and the stars won there, then tells ChangeLevel.
/// </summary>
public class ChangeLevelItem : MonoBehaviour
{
    public delegate void ClickItem();
    public static event ClickItem clickItem;

    public int level;

    void OnClick()
    {
        ChangeLevel.activeLevel = level;
        ChangeLevel.countStar = PlayerPrefs.GetInt("Stars" + level);
        if (clickItem != null)
            clickItem();
    }
}
