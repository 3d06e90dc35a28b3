/*
 * Moves one enemy along a chain of waypoint objects. Start scales price and speed for the level,
 * picks a waypoint array and a base from the scene number and spawn point, and aims at the first
 * point. FixedUpdate turns and moves toward the current target. OnTriggerEnter advances to the
 * next waypoint, or on the finish trigger damages the base and removes the enemy. Enemies of one
 * type share a single looping AudioSource whose user count EnemyHP releases on destroy.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class EnemyAI: MonoBehaviour {

    /// <summary>
    /// Static waypoint arrays shared by all enemies; the one chosen must be filled before an
    /// enemy's Start, which reads its element 0.
    /// </summary>
    public static GameObject[] CommonPath = null;
    public static GameObject[] CommonPath2 = null;
    public static GameObject[] FlyPath = null;

    public const float Cooldown = 2.0f;

	public string spriteName;
	public string spriteNameLeft;
	public string spriteNameRight;
	public string spriteNameDeathLeft;
	public string spriteNameDeath;

    public float EnemyPrice = 10;
    public float RotationSpeed = 5.0f;

    public GameObject target; //цель, к которой будут бежать враги
    public GameObject spawnPoint;
    public GameObject Base;
    public float Damage = 5.0f;
    public float attackDistance = 5.0f;

    public GameObject IceColb;

    public GameObject BoomAnimation;

    public AudioClip enemySound;
    public AudioSource enemyAudioSource;

    public float CurrentSpeed;
    public float BaseSpeed;

    public float attackTimer;
    
    private Transform Enemy;
    private GameObject[] EnemyPath;
    private int currentDestinationPoint = 0;
    private Quaternion newRotation;
	private UISpriteAnimation anim;

    public static int abc,
                      isAnimateDamage;

    public int EnemyType;

    void Start()
    {
        // The price is truncated after scaling, e.g. 10 with moneyKoef 1.5 gives 15, and 10 with
        // 1.25 gives 12.
        EnemyPrice = (int)(EnemyPrice * GameVars.moneyKoef);

        CurrentSpeed *= GameVars.levelSpeedKoef;
        // BaseSpeed records the level-scaled speed before any later change to CurrentSpeed.
        BaseSpeed = CurrentSpeed;
		
		if (this.GetComponent<UISpriteAnimation>()) {
			anim = this.GetComponent<UISpriteAnimation>();
		} else {
			anim = null;
		}

        // The type is the first run of digits in the object name, e.g. "Enemy12(Clone)" gives 12;
        // a name without digits makes int.Parse throw.
        EnemyType = int.Parse(Regex.Match(gameObject.name, @"\d+").Value);

        enemyAudioSource = AttachSoundSource(EnemyType, enemySound);
        
        Enemy = transform; // инициализация трансформа врага

		int levelNumber = 0;

		// The level number is the first single digit of the scene name, e.g. "Level3" gives 3;
		// HardLevel keeps 0 and so uses CommonPath.
		if (Application.loadedLevelName!="HardLevel")
			levelNumber = int.Parse(Regex.Match(Application.loadedLevelName, @"\d").Value);

		// Levels 2 to 5 have two lanes, and the spawn point's name picks both the path and that
		// lane's base.
		if (levelNumber==2 || levelNumber==3 || levelNumber==4 || levelNumber==5)
		{
			if (spawnPoint.name == "spawnPoint1")
			{
	            EnemyPath = CommonPath;
	            Base = GameObject.Find("Base1");
			}
			else if (spawnPoint.name == "spawnPoint2")
			{
	            EnemyPath = CommonPath2;
	            Base = GameObject.Find("Base2");
			}
		}
		else
		{
	            EnemyPath = CommonPath;
		}

		// Falls back to the single "Base" object when no lane base was found or set.
		if (Base == null)
			Base = GameObject.Find("Base");
					
        target = EnemyPath[currentDestinationPoint];
    }

    void FixedUpdate() // Игровой цикл фиксированной продолжительности
    {
		
		if (!GameVars.isOver && !GetComponent<EnemyHP>().deathCheck)
        {
			// The sprite prefix follows the target's direction: "down" uses spriteName, "right"
			// uses spriteNameLeft, and anything else uses spriteNameRight.
			if (target.GetComponent<targetPoint>().distanation == "down")
			{
				newRotation = Quaternion.LookRotation(transform.localPosition - target.transform.localPosition,Vector3.zero);
				GetComponent<UISpriteAnimation>().namePrefix = spriteName;
			}
			else if (target.GetComponent<targetPoint>().distanation == "right")
			{
				newRotation = Quaternion.LookRotation(transform.localPosition - target.transform.localPosition,Vector3.zero);
				GetComponent<UISpriteAnimation>().namePrefix = spriteNameLeft;
			}
			else
			{
				newRotation = Quaternion.LookRotation(transform.localPosition - target.transform.localPosition,Vector3.zero);
				GetComponent<UISpriteAnimation>().namePrefix = spriteNameRight;
			}
			// Keeping only the z and w components limits the turn to the z axis.
			newRotation.x = 0;
			newRotation.y = 0;
			transform.rotation = Quaternion.Slerp (transform.rotation, newRotation, Time.deltaTime * RotationSpeed * Navigation.timeScaling);
            // The step per physics tick is 0.3 × CurrentSpeed × timeScaling, e.g. speed 2 moves
            // 0.6 local units; timeScaling 0 holds the enemy in place.
            Enemy.localPosition = Vector3.MoveTowards(Enemy.localPosition, target.transform.localPosition, 0.3f * CurrentSpeed * Navigation.timeScaling);
        }
   }

    private void Update()
    {   
		if (!GetComponent<EnemyHP>().deathCheck)
		{
	        if (GameVars.isOver || Navigation.timeScaling == 0)
	            enemyAudioSource.volume = SoundMusic.soundVolume;
	        else if (!GameVars.isOver || Navigation.timeScaling == 1)
	            enemyAudioSource.volume = SoundMusic.soundVolume;
		    
			// Sprite animation stops while the game is over or time scaling is zero, and resumes
			// otherwise.
			if (anim)
			{
				if (GameVars.isOver || Navigation.timeScaling == 0)
				{
					anim.enabled = false;
				}
				else
				{
					anim.enabled = true;
				}
			}
		}
    }

    void OnTriggerEnter(Collider other)
    {
		if (other.gameObject.tag == "finish") // если моб прошел прошел игру
        {
		print ("finish");
			// Because deathCheck stays false on this route, EnemyHP.OnDestroy is what lowers
			// EnemyCount for an enemy that reached the finish.
			AnimationLife.EnemyDamageBaseCall();
			
			GameVars.passedEnemies += 1;
			GameVars.BaseLife -= Damage;
			
			Destroy(this.gameObject, 0.15f);
		}
		else if (other.gameObject == target)
        {
			target = EnemyPath[++currentDestinationPoint];
		}
    }

    IEnumerator TweenColorOfBase(UISprite spr)
    {
		print("смена цвета базы при подходе врагов");

        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.05f);

    }

    AudioSource AttachSoundSource(int type, AudioClip clip)
    {
        // There is one looping source per enemy type, named by type, e.g. type 3 uses
        // "enemy3_source"; it is created under UI Root on first use.
        GameObject child = GameObject.Find("enemy" + type + "_source");
        if (!child)
        {
            child = NGUITools.AddChild(GameObject.Find("UI Root"));
            child.name = "enemy" + type + "_source";
            child.AddComponent<AudioSource>();
            child.AddComponent<EnemySound>();
            child.GetComponent<EnemySound>().EnemiesCount = 0;
        }
        AudioSource src = child.GetComponent<AudioSource>();
        
        // Each enemy adds one user; EnemyHP.OnDestroy subtracts it, and EnemySound stops the loop
        // at zero.
        child.GetComponent<EnemySound>().EnemiesCount++;
        
        src.clip = clip;
        src.playOnAwake = true;
        src.loop = true;
        src.volume = SoundMusic.soundVolume;
        src.Play();

        return src;
    }
}
