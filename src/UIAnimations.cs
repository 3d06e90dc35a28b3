/*
 * Freezes the game by zeroing Time.timeScale and raising the pause and menu flags, unless a menu
 * is already open.
 */
using UnityEngine;

public class UIAnimations : MonoBehaviour
{
    void Update()
    {
        
    }
    public void PauseAnimation()
    {
        if (GameVars.MenuCheck == false)
        {
            Time.timeScale = 0;
            GameVars.PauseCheck = true;
            GameVars.MenuCheck = true;
        }
    }
}
