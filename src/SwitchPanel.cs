using UnityEngine;

/// <summary>
/// The booster panel's switch; BoostPanel shows its button when the boosters are introduced.
/// </summary>
public class SwitchPanel : MonoBehaviour
{
    public static SwitchPanel Instance;

    public GameObject btn1;

    void Awake()
    {
        Instance = this;
    }
}
