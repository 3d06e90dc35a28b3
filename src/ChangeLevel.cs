/*
 * Drives the level-select info panel. While this component is enabled, ChangeLevelItem.clickItem
 * opens the panel. The panel shows the sprite for the static activeLevel and 0 to 3 stars from the
 * static countStar; both are set elsewhere before the click. StartLevel passes "Level N" to
 * LoadingScene and loads the loading scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class ChangeLevel : MonoBehaviour
{
    public GameObject levelInfoPanel;
    public UI2DSprite levelInfoLevelNum;
    public static int activeLevel, countStar;
    public GameObject star1, star2, star3;
    public Sprite stand, standLvl6, noActiveStand;
    public List<Sprite> levels = new List<Sprite>();
    public List<Sprite> noActiveLevels = new List<Sprite>();

	// Use this for initialization
	void Start ()
    {
        // Writes 4 on every Start, overwriting any "LevelEndCount" already stored.
        PlayerPrefs.SetInt("LevelEndCount", 4);
	}

    void OnEnable()
    {
        ChangeLevelItem.clickItem += OpenLevelInfoPanel;
    }

    void OnDisable()
    {
        ChangeLevelItem.clickItem -= OpenLevelInfoPanel;
    }

    // Update is called once per frame
    void Update ()
    {
	}

    public void OpenLevelInfoPanel()
    {
        levelInfoPanel.SetActive(true);
        // activeLevel is 1-based: level 3 shows levels[2], while 0 or a number past the end of the
        // list throws.
        levelInfoLevelNum.sprite2D = levels[activeLevel - 1];
        levelInfoLevelNum.width = levelInfoLevelNum.sprite2D.texture.width;
        levelInfoLevelNum.height = levelInfoLevelNum.sprite2D.texture.height;
        Stars();
    }

    public void CloseLevelInfoPanel()
    {
        levelInfoPanel.SetActive(false);
    }
    void Stars()
    {
        // A countStar outside 0 to 3 matches no branch and leaves the stars as they were.
        if (countStar == 0)
        {
            star1.SetActive(false);
            star2.SetActive(false);
            star3.SetActive(false);
        }
        if (countStar == 1)
        {
            star1.SetActive(true);
            star2.SetActive(false);
            star3.SetActive(false);
        }
        if (countStar == 2)
        {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(false);
        }
        if (countStar == 3)
        {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
        }

        print("stars");
    }

    public void StartLevel()
    {
        // For example, activeLevel 2 gives "Level 2", the same naming ChangeDeviceInGame matches
        // on.
        LoadingScene.sceneName = "Level " + activeLevel;
        SceneManager.LoadScene("LoadingScene");
            print("startLevel " + activeLevel);
    }
}
