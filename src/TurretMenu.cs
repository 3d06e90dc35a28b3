/*
 * Drives tower building, upgrading and selling through one component whose role depends on its
 * object's tag or name. A tower button (tag towerbutton) spawns a copy of the chosen prefab tagged
 * tmptower that follows the cursor; each frame the copy looks for a tower place beneath it and, on
 * mouse release, settles there or is destroyed. A settled tower (tag placed) opens a shared info
 * window on click, whose BackUpdate and BackDestroy buttons act on GameVars.CurrentTower. Static
 * flags shared by all instances allow one drag and one info window at a time, and TutorialInGame
 * steps advance along the way.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;
public class TurretMenu : MonoBehaviour
{
    /// <summary>
    /// The info window shows this value from the clicked tower's component, while SellTower pays
    /// the value on the BackDestroy button's own component.
    /// </summary>
    public int sellCost = 30;
    public GameObject thisTowerPlace;
    public Sprite TowerSpot, TowerSprite;
    /// <summary>
    /// Index 0 is shown on the drag indicator while a free place is found, index 1 otherwise; only
    /// the sprite names are used.
    /// </summary>
    public Sprite[] GreenRedSpots;

    public GameObject InfoWindow, Root, Radius, StatsWindow;

    public static AudioClip ErrorSound;
    public static int tmpTowerType;
    /// <summary>
    /// True while an info window is open; the next click on a TurretMenu object that is not an info
    /// button closes it.
    /// </summary>
    public static bool clickCheck = false;
    /// <summary>
    /// True from the moment a tower button spawns a drag copy until that copy is dropped or
    /// destroyed; while set, further button presses are ignored.
    /// </summary>
    public static bool pressOnPanelCheck = false;
    public static GameObject tmpTower;
    /// <summary>
    /// The one info window shared by all towers; OnClick creates it only while it is null and
    /// HideInfo destroys it.
    /// </summary>
    public static GameObject CurrentInfoWindow;
    public float tParam;
    public static GameObject CurrentRadius;

    /// <summary>
    /// Spot is the drag copy's indicator child and uiSpr its sprite; both are set only on tmptower
    /// instances in Start.
    /// </summary>
    GameObject Spot;
    UISprite uiSpr;
    /// <summary>
    /// Result of the overlap scan; it colours the indicator one frame late and decides placement on
    /// release.
    /// </summary>
    bool foundPlace;
    UILabel towerPrice;
    
    void Start()
    {
        Root = GameObject.Find("UI Root");
        tParam = 0f;

        // Start runs before the first Update, after OnPress has already tagged the new instance
        // tmptower, so drag copies find their spot child here.
        if (gameObject.tag == "tmptower")
        {
            Spot = gameObject.transform.FindChild("spot").gameObject;
            uiSpr = Spot.GetComponent<UISprite>();
        }
        foundPlace = false;
    }
    /// <summary>
    /// Filled by PlaceTowers with this object itself and its place, for the per-frame re-pinning in
    /// Level 6.
    /// </summary>
    public GameObject _tower;
    public GameObject _towerPlace;
    void Update()
    {
        // In the Level 6 scene a placed tower is moved back onto its place every frame, 0.01 above
        // it.
        if (SceneManager.GetActiveScene().name == "Level 6" && transform.tag == "placed")
        {
            _tower.transform.position = new Vector2(_towerPlace.transform.position.x, _towerPlace.transform.position.y + 0.01f);
        }
        // Mutes this object's AudioSource while MusicScript.MusicCheck is true and unmutes it
        // otherwise; objects without one are left alone.
        if (MusicScript.MusicCheck == false)
        {
            if (GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().mute = false;
            }
        }
        else
        {
            if ((MusicScript.MusicCheck == true) && (GetComponent<AudioSource>() != null))
            {
                GetComponent<AudioSource>().mute = true;
            }
        }
        if (gameObject.tag == "tmptower")
        {
            // Runs every frame for the drag copy only; PlaceTowers retags it placed, which ends
            // these calls.
            FindNearestTowerPlaceOrDie(gameObject);
        }
    }

    void FindNearestTowerPlaceOrDie(GameObject obj)
    {
        GameObject targetTowerPlace = null;
        if (foundPlace == true)
        {
            uiSpr.spriteName = GreenRedSpots[0].name;
        }
        else
        {
            uiSpr.spriteName = GreenRedSpots[1].name;
        }
        // A 0.05-radius overlap at the copy's position; the first collider named TowerPlace ends
        // the scan, and it counts only if within 5 units on both axes.
        Collider[] cols = Physics.OverlapSphere(obj.transform.position, 0.05f);
        foreach (var col in cols)
        {
            if (col.name == "TowerPlace")
            {
                if (Mathf.Abs(col.transform.position.x - obj.transform.position.x) < 5f)
                {
                    if (Mathf.Abs(col.transform.position.y - obj.transform.position.y) < 5f)
                    {
                        foundPlace = true;
                        targetTowerPlace = col.gameObject;
                    }
                }
                break;
            }
            else
            {
                foundPlace = false;
            }
        }

        // Acts only once the left button is released: the copy is either placed or destroyed, and
        // either way pressOnPanelCheck is cleared.
        if (Input.GetMouseButton(0) == false)
        {
            if (foundPlace == true)
            {
                PlaceTowers(targetTowerPlace, obj);
                // During the tutorial the first drop completes step one; a drop after steps one to
                // three completes step four and zeroes the wave delay to start the wave.
                if (PlayerPrefs.GetInt("isTutOver") == 0)
                {  
                    if (TutorialInGame.isFirstStepDone == false)
                    {
                        TutorialInGame.isFirstStepDone = true;
                    }

                    if (TutorialInGame.isFirstStepDone == true && TutorialInGame.isSecondStepDone == true && TutorialInGame.isThirdStepDone == true && TutorialInGame.isFourStepDone == false)
                    {
                        TutorialInGame.isFourStepDone = true;

                        //Start wave
                        GameVars.waveDelayTimer = 0;
                    }
                }
            }
            else
            {

                // A missed drop reopens the tutorial hint for step one, or for step four once step
                // one is done, before destroying the copy.
                if (PlayerPrefs.GetInt("isTutOver") == 0)
                {
                    if (TutorialInGame.isFirstStepDone == false)
                    {
                        Root.GetComponent<TutorialInGame>().ReopenFirstStepTutorial();
                    }

                    //Turret miss 4th step tutorial
                    print(TutorialInGame.isFourStepDone);
                    if (TutorialInGame.isFirstStepDone == true && TutorialInGame.isFourStepDone == false)
                    {
                        Root.GetComponent<TutorialInGame>().ReopenFourStepTutorial();
                    }
                }

                NGUITools.Destroy(obj);
            }

            pressOnPanelCheck = false;
        }
    }
    void PlaceTowers(GameObject TowerPlace, GameObject Tower)
    {
        // A place already holding a tower rejects the copy and destroys it; no money is taken.
        if (TowerPlace.tag == "reserved")
        {
            Debug.Log("This spot already has a tower!");
            NGUITools.Destroy(Tower);
        }
        else
        {
            print("plcae");
            // Moves the copy onto the place's child named place, then shifts some prefabs sideways
            // in local units; the case labels rely on Instantiate's (Clone) suffix, e.g.
            // Tower4(Clone) ends 15 units left.
            Tower.transform.position = new Vector2(TowerPlace.transform.FindChild("place").position.x, TowerPlace.transform.FindChild("place").position.y);
            switch (Tower.name)
            {
                case "Tower1(Clone)":
                        Tower.transform.localPosition = new Vector2(Tower.transform.localPosition.x+8.0f, Tower.transform.localPosition.y);
                        break;

                case "Tower2(Clone)":
                    Tower.transform.position = new Vector2(TowerPlace.transform.FindChild("place").position.x, TowerPlace.transform.FindChild("place").position.y) ;
                    break;

                case "Tower3(Clone)":
                        Tower.transform.position = new Vector2(TowerPlace.transform.FindChild("place").position.x, TowerPlace.transform.FindChild("place").position.y);
                    break;

                    case "Tower4(Clone)":
                        Tower.transform.localPosition = new Vector2(Tower.transform.localPosition.x-15.0f, Tower.transform.localPosition.y);
                    break;

                    case "Tower5(Clone)":
                        Tower.transform.localPosition = new Vector2(Tower.transform.localPosition.x- 8.0f, Tower.transform.localPosition.y);
                    break;

                    case "Tower6(Clone)":
                        Tower.transform.localPosition =  new Vector2(Tower.transform.localPosition.x - 6.0f, Tower.transform.localPosition.y); 
                        break;

                default:
                    Tower.transform.position = new Vector2(TowerPlace.transform.FindChild("place").position.x, TowerPlace.transform.FindChild("place").position.y);
                    break;
            }

            _tower = Tower;
            _towerPlace = TowerPlace;

            // Money is debited here, at placement, using the copy's TurretAI.TowerPrice; OnPress
            // only checked that it was affordable.
            if (Tower != null)
            {
                Tower.GetComponent<TurretAI>().Ground = TowerPlace;
                AddPrefs.DebetMoney((int)Tower.GetComponent<TurretAI>().TowerPrice);
            }
            thisTowerPlace = TowerPlace;

            // Retagging to placed and disabling UICursor stop the copy following the pointer and
            // make it clickable; reserving the place and disabling its collider keep later drags
            // from using it.
            Tower.tag = "placed";
            Tower.GetComponent<UICursor>().enabled = false;
            Tower.GetComponent<UISprite>().depth = 3;
            TowerPlace.tag = "reserved";
            TowerPlace.GetComponent<BoxCollider>().enabled = false;
            TowerPlace.GetComponent<UISprite>().depth = 1;
            // Spot is this instance's own indicator, valid because PlaceTowers is called on the
            // drag copy itself.
            Spot.SetActive(false);
            GameVars.isTowerPlaced = true;
            TowerPlace.GetComponent<AudioSource>().volume = SoundMusic.soundVolume;
            TowerPlace.GetComponent<AudioSource>().Play();
            GameVars.mouseState = GameVars.MouseStates.Default;
        }
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            // Only tower buttons react, and only when no drag copy is active.
            if (gameObject.tag == "towerbutton" && pressOnPanelCheck == false)
            {              
                if (PlayerPrefs.GetInt("isTutOver") == 0)
                {
                    if (TutorialInGame.isFirstStepDone == false)
                    {
                        print("!TutorialInGame.isFirstStepDone");
                        Root.GetComponent<TutorialInGame>().CloseFirstStepTutorial();
                    }

                    //Dont touch onPaness
                    if (TutorialInGame.isFirstStepDone == true && TutorialInGame.isFourStepDone == false)
                    {
                        Root.GetComponent<TutorialInGame>().CloseFourStepTutorial();
                    }
                }

                // The tower type is the first digit in the button's name, e.g. a name holding 3
                // selects GameVars.ArrayOfTowers[2]; a name without a digit makes int.Parse throw.
                tmpTowerType = int.Parse(Regex.Match(gameObject.name, @"\d").Value);
                // Needs at least one entry in GameVars.Places and enough money for the prefab's
                // TowerPrice; nothing is charged yet.
                if ((GameVars.Places.Count > 0) && (AddPrefs.GetMoney() >= GameVars.ArrayOfTowers[tmpTowerType - 1].GetComponent<TurretAI>().TowerPrice))
                {
                    GameVars.mouseState = GameVars.MouseStates.Placing;
                    pressOnPanelCheck = true;
                    tmpTower = Instantiate(GameVars.ArrayOfTowers[tmpTowerType - 1]);
                    // Parented under UI Root; the scale is reset to 1 and a UICursor added only
                    // while the button is still held, which makes the copy follow the pointer.
                    tmpTower.transform.parent = GameObject.Find("UI Root").transform;
                    tmpTower.tag = "tmptower";
                    if(Input.GetMouseButton(0)==true)
                    {
                        if (!tmpTower.GetComponent<UICursor>())
                            tmpTower.AddComponent<UICursor>();

                        tmpTower.transform.localScale = new Vector3(1, 1, 1);
                    }
                }
                else
                {
                    

                    // Lack of money opens the in-game shop only after the tutorial is over; a shop
                    // popup already on screen gets its money panel refreshed.
                    if (AddPrefs.GetMoney() < GameVars.ArrayOfTowers[tmpTowerType - 1].GetComponent<TurretAI>().TowerPrice)
                    {
                        print("open shop in game, no money to buy tower");

                        if (PlayerPrefs.GetInt("isTutOver") == 0)
                        {
                        }
                        else
                        {
                            GameObject.Find("InfoPanel/Shop").GetComponent<Menu>().OpenAndCloseShop();
                        }
                        if (GameObject.Find("shopPopup"))
                            GameObject.Find("shopPopup").GetComponent<ShopPopup>().ChangeMoneyPanel();
                    }

                    // Either shortage ends in the error sound, played from an AudioSource added to
                    // the button on first need.
                    GameVars.mouseState = GameVars.MouseStates.Default;
                    Debug.Log("Places Count" + GameVars.Places.Count);
                    Debug.Log("Not enough place or money! " + AddPrefs.GetMoney() + " - " + GameVars.ArrayOfTowers[tmpTowerType - 1].GetComponent<TurretAI>().TowerPrice);
                    AudioSource asc;
                    if (!gameObject.GetComponent<AudioSource>())
                        asc = gameObject.AddComponent<AudioSource>();
                    else
                        asc = GetComponent<AudioSource>();
                    asc.clip = ErrorSound;
                    asc.volume = SoundMusic.soundVolume;
                    asc.Play();
                }
            }
        }
    }

    /// <summary>
    /// During the tutorial any use of the info buttons finishes step three and starts the wave at
    /// once.
    /// </summary>
    void EndThirdStepTutor()
    {
        if (PlayerPrefs.GetInt("isTutOver") == 0)
        {
            TutorialInGame.isOpenTutorialAllWindow = false;
            TutorialInGame.isThirdStepDone = true;

            //Start game
            GameVars.waveDelayTimer = 0;
        }
    }

    void OnClick()
    {
        // Clicks are ignored while paused; the info buttons are matched by object name before
        // placed towers by tag.
        if (GameVars.PauseCheck == false)
        {
            if (gameObject.name == "BackDestroy")
            {
                EndThirdStepTutor();

                SellTower(GameVars.CurrentTower);
            }
            else if (gameObject.name == "BackUpdate")
            {
                EndThirdStepTutor();
                UpdateTowers(GameVars.CurrentTower);
                
            }
            else if ((clickCheck == false) && (gameObject.tag == "placed"))
            {
                print(TutorialInGame.isSecondStepDone + " " + TutorialInGame.isThirdStepDone);
                GameVars.CurrentTower = gameObject;
                // Truncated to a whole number, e.g. updTowerPrice 75 with levelUpdateKoef 1.5
                // gives 112.
                float upgradePrice = (int)(gameObject.GetComponent<TurretAI>().updTowerPrice * GameVars.levelUpdateKoef);

                if (CurrentInfoWindow == null)
                {
                    print("open info");

                    // During the tutorial the window opens only while the third step's arrow
                    // object exists.
                    if (PlayerPrefs.GetInt("isTutOver") == 0)
                    {
                        if(GameObject.Find("thirdStep/arrow") != null)
                            CurrentInfoWindow = NGUITools.AddChild(Root, InfoWindow);
                    }
                    else
                        CurrentInfoWindow = NGUITools.AddChild(Root, InfoWindow);
                }

                if (CurrentInfoWindow != null)
                {
                    // Labels are looked up by name across the scene; at level 5 or higher the
                    // window's third child is greyed and its first child removed instead of
                    // filling prices.
                    if (gameObject.GetComponent<TurretHP>().TurretLevel < 5)
                    {
                        GameObject.Find("UpgradeText").GetComponent<UILabel>().text = upgradePrice.ToString();
                        GameObject.Find("DestroyText").GetComponent<UILabel>().text = sellCost.ToString();
                    } else
                    {
                        CurrentInfoWindow.transform.GetChild(2).GetComponent<UISprite>().color = Color.grey;
                        Destroy(CurrentInfoWindow.transform.GetChild(2).GetChild(0).gameObject);
                    }
                    GameObject.Find("LvlText").GetComponent<UILabel>().text = Words.GetWords("level") + " " + gameObject.GetComponent<TurretHP>().TurretLevel.ToString();

                    // Set only when a window exists, so a click refused by the tutorial check
                    // leaves the next click free to try again.
                    clickCheck = true;
                }

            }
            else if (clickCheck == true)
            {
                print("clickCheck");


                // With a window open, a click on a placed tower or any other TurretMenu object
                // closes it rather than switching towers.
                HideInfo();
            }
        }
    }

    public void HideInfo()
    {

        // Closing the window during the tutorial also finishes step three and restarts the wave
        // timer.
        if (PlayerPrefs.GetInt("isTutOver") == 0)
        {
            TutorialInGame.isOpenTutorialAllWindow = false;
            TutorialInGame.isThirdStepDone = true;
            //Start wave
            GameVars.waveDelayTimer = 0;
        }

        clickCheck = false;
        Destroy(CurrentInfoWindow);
    }


    void SellTower(GameObject Tower)
    {
        // During the tutorial selling does nothing, and the window stays open.
        if (PlayerPrefs.GetInt("isTutOver") == 0)
        {
           
        }
        else
        {
            // Frees the place the tower was built on: tag back to towerplace, collider re-enabled
            // so drags can find it, and the empty spot sprite restored.
            GameVars.CurrentTower.GetComponent<TurretMenu>().thisTowerPlace.tag = "towerplace";
            GameVars.CurrentTower.GetComponent<TurretMenu>().thisTowerPlace.GetComponent<BoxCollider>().enabled = true;
            GameVars.CurrentTower.GetComponent<TurretMenu>().thisTowerPlace.GetComponent<UISprite>().spriteName = TowerSpot.name;
            AddPrefs.AddMoney(sellCost);
            Destroy(Tower);
            HideInfo();
        }
    }

    public void UpdateTowers(GameObject Tower)
    {
        int currentLevel = Tower.GetComponent<TurretHP>().TurretLevel;
        // Upgrades stop at level 3, the last row in TurretHP's stat table.
        if (currentLevel < 3)
        {
            float upgradePrice = (int)(Tower.GetComponent<TurretAI>().updTowerPrice * GameVars.levelUpdateKoef);
            print(upgradePrice);
            Debug.Log(upgradePrice + ", " + Tower.GetComponent<TurretHP>().towerType + ", " + currentLevel);
            if (currentLevel == 4 && PlayerPrefs.GetInt(Tower.name + "buyCheck") == 0)
            {
                if (AddPrefs.GetMoney() >= upgradePrice)
                {
                    Tower.GetComponent<TurretHP>().CurrentFire.GetComponent<UISprite>().spriteName = Tower.GetComponent<TurretHP>().FireImages[currentLevel].name;
                    Tower.GetComponent<TurretHP>().CurrentFire.GetComponent<UISprite>().depth = 3;
                    Tower.GetComponent<TurretHP>().CurrentFire.transform.localPosition = Tower.GetComponent<TurretHP>().FirePositions[currentLevel];
                    Tower.GetComponent<UISprite>().spriteName = Tower.GetComponent<TurretHP>().TurretImages[currentLevel].name;
                    Tower.GetComponent<UISprite>().MakePixelPerfect();
                    Tower.GetComponent<TurretHP>().CurrentBullet.GetComponent<UISprite>().spriteName = Tower.GetComponent<TurretHP>().BulletImages[currentLevel].name;
                    Tower.GetComponent<TurretHP>().CurrentBullet.GetComponent<UISprite>().MakePixelPerfect();
                    Tower.GetComponent<TurretHP>().TurretLevel++;
                    AddPrefs.DebetMoney((int) upgradePrice);
                    PlayerPrefs.SetInt(Tower.name + "buyCheck", 1);
                    InAppScript.SaveSettings();
                    Tower.GetComponent<TurretHP>().upgradeCheck = true;
                }
            } else if (AddPrefs.GetMoney() >= upgradePrice)
            {
                // Art arrays are zero-based, so index currentLevel is the next level's image:
                // going from level 1 uses TurretImages[1] and BulletImages[1].
                Tower.GetComponent<TurretHP>().CurrentFire.GetComponent<UISprite>().depth = 3;
                Tower.GetComponent<UISprite>().spriteName = Tower.GetComponent<TurretHP>().TurretImages[currentLevel].name;
                Tower.GetComponent<UISprite>().MakePixelPerfect();


                Tower.GetComponent<TurretHP>().CurrentBullet.GetComponent<UISprite>().spriteName = Tower.GetComponent<TurretHP>().BulletImages[currentLevel].name;
                Tower.GetComponent<TurretHP>().CurrentBullet.GetComponent<UISprite>().MakePixelPerfect();
                // Raising TurretLevel and setting upgradeCheck hands over to TurretHP, whose next
                // Update loads the new stats, plays the level-up clip and sets the next
                // updTowerPrice, e.g. 75 to 100 at level 3.
                Tower.GetComponent<TurretHP>().TurretLevel++;
                AddPrefs.DebetMoney((int) upgradePrice);
                Tower.GetComponent<TurretHP>().upgradeCheck = true;
            } else
            {
                Debug.Log("Not enough money for upgrade");

                AudioSource asc;
                // The error sound plays from the BackUpdate button's own AudioSource, added on
                // first need.
                if (!gameObject.GetComponent<AudioSource>())
                    asc = gameObject.AddComponent<AudioSource>();
                else
                    asc = GetComponent<AudioSource>();

                asc.clip = ErrorSound;
                asc.volume = SoundMusic.soundVolume;
                asc.Play();
            }
        } else
        {
            Debug.Log("Max level");
        }
        // The window closes after every attempt, successful or not.
        HideInfo();
    }

    public void BoomPlay()
    {
        // Plays the child boomSource at the current global sound volume.
        transform.FindChild("boomSource").GetComponent<AudioSource>().volume = SoundMusic.soundVolume;
        transform.FindChild("boomSource").GetComponent<AudioSource>().Play();
    }
}
