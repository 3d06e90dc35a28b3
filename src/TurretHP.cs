/*
 * Applies per-level combat stats to a turret and plays its level-up sound. Awake registers the
 * turret in GameVars.TurretsList and the turret count, then runs UpgradeTower to load the stats
 * for the starting TurretLevel; OnDestroy undoes the registration. UpgradeTower picks a row by
 * towerType (1 to 6) and TurretLevel (1 to 3) and writes it into the sibling TurretAI through
 * UpdateStats. Later upgrades are requested by setting upgradeCheck, which Update polls each
 * frame; UpgradeTower clears it again, so each request is applied once.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurretHP : MonoBehaviour {

    /// <summary>
    /// TurretLevel runs 1 to 3 in the stat table; towerType selects one of six stat tables, and any
    /// other value leaves TurretAI untouched.
    /// </summary>
    public int TurretLevel = 1, towerType;
    /// <summary>
    /// Set by TurretMenu.UpdateTowers after it raises TurretLevel; the next Update applies the new
    /// row and resets the flag.
    /// </summary>
    public bool upgradeCheck = false;
    /// <summary>
    /// Indexed by TurretLevel - 1: reaching level 2 plays index 1, level 3 plays index 2.
    /// </summary>
    public AudioClip[] LevelUpSounds;
    public AudioSource[] sounds;
    public AudioSource BulletSound, LevelUpSound;
    public Sprite[] TurretImages, TurretNormalImages, BulletImages, FireImages;
    public GameObject CurrentFire, CurrentBullet;
    public GameObject[] Bullets;
    public Vector2[] FirePositions;
    public string rotationAnimationPrefix, rotationAnimationPrefixRight, rotationAnimationPrefixLeft, rotationAnimationPrefixBack;

    void Awake () {

        GameVars.TurretsList.Add(gameObject);
        GameVars.TurretCount++;

        // Runs before Start at the initial level; the sound block is skipped at level 1, so
        // LevelUpSound is not needed yet.
        UpgradeTower();
    }

	// Use this for initialization
	void Start () {

        sounds = GetComponents<AudioSource>();

        // Relies on component order: the first AudioSource on the object is the bullet sound and
        // the second the level-up sound, so at least two are required.
        BulletSound = sounds[0];
        LevelUpSound = sounds[1];
	}
	
	// Update is called once per frame
	void Update () {
        if (upgradeCheck == true)
        {
            UpgradeTower();
        }
	}

    void OnDestroy()
    {
        GameVars.TurretsList.Remove(gameObject);
        GameVars.TurretCount--;

        // A tower still being dragged from the panel holds pressOnPanelCheck; destroying it here
        // releases the flag so the tower buttons accept a new press.
        if ((gameObject.tag == "tmptower") && (TurretMenu.pressOnPanelCheck == true))
            TurretMenu.pressOnPanelCheck = !TurretMenu.pressOnPanelCheck;
    }

    /// <summary>
    /// Writes the same TurretAI fields as the overload below except shootCooldown.
    /// </summary>
    void UpdateStats(int ammo, float damage, float maxDist, float reloadCd, float towerPrice, float updTowerPrice, float attackSpeed, int updAmmo, float updDistance, float updDamage)
    {
        gameObject.GetComponent<TurretAI>().ammo = ammo;
        gameObject.GetComponent<TurretAI>().Damage = damage;
        gameObject.GetComponent<TurretAI>().maxDistance = maxDist;
        gameObject.GetComponent<TurretAI>().reloadCooldown = reloadCd;
        gameObject.GetComponent<TurretAI>().TowerPrice = towerPrice;
        gameObject.GetComponent<TurretAI>().attackSpeed = attackSpeed;
        gameObject.GetComponent<TurretAI>().updTowerPrice = updTowerPrice;
        gameObject.GetComponent<TurretAI>().updAmmo = updAmmo;
        gameObject.GetComponent<TurretAI>().updDistance = updDistance;
        gameObject.GetComponent<TurretAI>().updDamage = updDamage;
    }
    
    /// <summary>
    /// Every call in UpgradeTower passes eleven arguments and so binds here; the eighth is
    /// shootCooldown, e.g. towerType 2 at level 2 gives ammo 25, damage 20, shootCooldown 2.8 and
    /// updTowerPrice 75.
    /// </summary>
    protected virtual void UpdateStats(int ammo, float damage, float maxDist, float reloadCd, float towerPrice, float updTowerPrice, float attackSpeed, float shootCooldown, int updAmmo, float updDistance, float updDamage)
    {
        gameObject.GetComponent<TurretAI>().ammo = ammo;
        gameObject.GetComponent<TurretAI>().Damage = damage;
        gameObject.GetComponent<TurretAI>().maxDistance = maxDist;
        gameObject.GetComponent<TurretAI>().reloadCooldown = reloadCd;
        gameObject.GetComponent<TurretAI>().TowerPrice = towerPrice;
        gameObject.GetComponent<TurretAI>().attackSpeed = attackSpeed;
        gameObject.GetComponent<TurretAI>().shootCooldown = shootCooldown;
        gameObject.GetComponent<TurretAI>().updTowerPrice = updTowerPrice;
        gameObject.GetComponent<TurretAI>().updAmmo = updAmmo;
        gameObject.GetComponent<TurretAI>().updDistance = updDistance;
        gameObject.GetComponent<TurretAI>().updDamage = updDamage;
    }

    void UpgradeTower()
    {
        // GetComponent returns the first AudioSource; it is muted while the game is over or time
        // is frozen by a pause.
        if (GameVars.isOver == true || Time.timeScale == 0)
            GetComponent<AudioSource>().mute = true;
        else
            GetComponent<AudioSource>().mute = false;

        // Rows differ across levels mainly in damage and updTowerPrice; updTowerPrice climbs 50,
        // 75, 100 and is what TurretMenu multiplies by GameVars.levelUpdateKoef to price the next
        // upgrade.
        if (towerType == 1)
        {
            //Level 1
            if (TurretLevel == 1)
            {
                UpdateStats(10, 10f, 400f, 3f, 50f, 50f, 30f, 1, 20, 450, 20f);
            }
            //Level 2
            else if (TurretLevel == 2)
            {
                UpdateStats(10, 20f, 400f, 3f, 50f, 75f, 30f, 1, 20, 450, 20f);
            }
            //Level 3
            else if (TurretLevel == 3)
            {
                UpdateStats(10, 25f, 400f, 3f, 50f, 100f, 30f, 1, 20, 450, 20f);
            }
        }
            //TOWER 2
        else if (towerType == 2)
        {
            //Level 1
            if (TurretLevel == 1)
            {
                UpdateStats(20, 15f, 400f, 3f, 50f, 50f, 30f, 3f, 20, 450, 20f);
            }
            //Level 2
            else if (TurretLevel == 2)
            {
                UpdateStats(25, 20f, 400f, 3f, 50f, 75f, 30f, 2.8f, 20, 450, 20f);
            }
            //Level 3
            else if (TurretLevel == 3)
            {
                UpdateStats(30, 30f, 400f, 3f, 50f, 100f, 30f, 2.6f, 20, 450, 20f);
            }
        }
        //TOWER 3
        else if (towerType == 3)
        {
            //Level 1
            if (TurretLevel == 1)
            {
                UpdateStats(10,20f,400f,3f,50f,50f,30f,1,20,450,20f);
            }
            //Level 2
            else if (TurretLevel == 2)
            {
                UpdateStats(10, 25f, 400, 3f, 50f, 75f, 30f, 1, 20, 450, 20f);
            }
            //Level 3
            else if (TurretLevel == 3)
            {
                UpdateStats(10, 30f, 400f, 3f, 50, 100, 30f, 1, 20, 450, 20f);
            }
        }
        //TOWER 4
        else if (towerType == 4)
        {
            //Level 1
            if (TurretLevel == 1)
            {
                UpdateStats(10, 10f, 400f, 3f, 50f, 50f, 30f, 1, 20, 450, 20f);
            }
            //Level 2
            else if (TurretLevel == 2)
            {
                UpdateStats(10, 15f, 400f, 3f, 50f, 75f, 30f, 1, 20, 450, 20f);
            }
            //Level 3
            else if (TurretLevel == 3)
            {
                UpdateStats(10, 20f, 400f, 3f, 50f, 100f, 30f, 1, 20, 450, 20f);
            }
        }
        //TOWER 5
        else if (towerType == 5)
        {
            //Level 1
            if (TurretLevel == 1)
            {

                UpdateStats(10, 50f, 400f, 3f, 50f, 50f, 30f, 3, 20, 450, 20f);
            }
            //Level 2
            else if (TurretLevel == 2)
            {               
                UpdateStats(10, 70f, 400f, 3f, 50, 75f, 30f, 3f, 20, 450, 20f);         
            }
            //Level 3
            else if (TurretLevel == 3)
            {            
                UpdateStats(10, 90f, 400f, 3f, 50f, 100f, 30f, 3f, 20, 450, 20f);           
            }
        }
        //TOWER6
        else if (towerType == 6)
        {
            //Level 1
            if (TurretLevel == 1)
            {
                UpdateStats(10, 70, 400f, 3f, 50f, 50f, 30f, 2f, 20, 450, 20f);
            }
            //Level 2
            else if (TurretLevel == 2)
            {
                UpdateStats(10, 100f, 400f, 3f, 50f, 75f, 30f, 2f, 20, 450, 20f);
            }
            //Level 3
            else if (TurretLevel == 3)
            {
                UpdateStats(10, 120f, 400f, 3f, 50f, 100f, 30f, 2f, 20, 450, 20f);
            }
        }
            // Plays only on real upgrades, since Awake at level 1 skips it; the volume is read
            // fresh so a changed SoundMusic.soundVolume takes effect.
            if (TurretLevel != 1)
            {
                LevelUpSound.volume = SoundMusic.soundVolume;
                LevelUpSound.clip = LevelUpSounds[TurretLevel - 1];
                LevelUpSound.Play();


            }

        // Clearing it stops Update from reapplying the same row every frame.
        upgradeCheck = false;
    }
}
