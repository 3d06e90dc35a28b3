/*
 * Spawns the enemy waves for the current scene. Awake sets each level's wave sizes and gathers the
 * spawn points. Update sends one wave whenever the shared GameVars.waveDelayTimer has run down,
 * and a per-level method chooses the prefab and spawn point for every mob in that wave. Each mob
 * goes through CreateMob, which adds a copy of the prefab under the UI Root, queues it behind its
 * spawn point by the sprite's diagonal, and gives the spawn point to its EnemyAI. After a wave,
 * Update advances Cnt and, outside HardLevel, GameVars.waveNumber, then resets the timer to
 * GameVars.waveCooldown; nothing here lowers that timer again.
 */
using UnityEngine;


public class SpawnerAI : MonoBehaviour
{
	/// <summary>
	/// Mob count per wave, indexed by Cnt. Update also stops sending waves once GameVars.waveNumber
	/// reaches its length, so the array sets how many waves a level has. Awake overwrites it for
	/// Levels 1 to 6; other scenes keep the inspector value.
	/// </summary>
	public int[]         waveAmount;
	/// <summary>
	/// Prefab slots that the level methods pick by fixed index, so the inspector order must match
	/// each scene. Level7Waves reaches index 13, so that scene needs at least fourteen entries.
	/// </summary>
	public GameObject[]  Enemies;
	public GameObject    Root;
    /// <summary>
    /// Holds the UISprite of the last prefab passed to CreateMob. Every call overwrites it, and it
    /// is only read there to size the gap between queued mobs.
    /// </summary>
    private UISprite _sprite;

	/// <summary>
	/// Reset to 0 in Start and raised once per wave sent, so it indexes waveAmount in step with
	/// GameVars.waveNumber.
	/// </summary>
	public static int  Cnt; //Счетчик создания монстров.
	/// <summary>
	/// Exclusive upper bound for the random Enemies slot in HardLevel. It starts at 2 in Start, so
	/// the first hard wave draws only slots 0 and 1, and it then grows by one per wave until it
	/// equals Enemies.Length.
	/// </summary>
	public static int  RandomUnits; //Кол-во случайных существ на левеле
	public static int  TypesCountsOnScene; //Кол-во существ в левеле

    /// <summary>
    /// Makes the third tutorial wave go out once, because TutorialInGame.isThirdStepDone stays true
    /// on every later frame.
    /// </summary>
    private bool isThirdStep;

	// Создание карты на уровнях.
	private void Awake()
	{
		// This field is static, so other code reads the value from whichever spawner ran Awake
		// last.
		TypesCountsOnScene = Enemies.Length;

		// Spawn points are found by tag, and the indices 0 and 1 used by the level methods follow
		// the order this call returns them in.
		GameVars.SpawnPoints = GameObject.FindGameObjectsWithTag("spawn");
		// Every spawned mob is added as a child of this object.
		Root = GameObject.Find("UI Root");


		// Sets wave sizes by scene name. Level 1 gets three waves and Levels 2 to 6 get ten each,
		// which also fixes when Update stops sending waves.
		switch (Application.loadedLevelName) {
		case "Level 1":
			waveAmount = new int[]{ 3, 3, 3 };
			break;
		case "Level 2":
			waveAmount = new int[]{ 5, 6, 7, 8, 9, 10, 11, 12, 15, 24 };
			break;
		case "Level 3":
			waveAmount = new int[]{ 6, 6, 7, 8, 10, 10, 12, 14, 14, 20 };
			break;
		case "Level 4":
			waveAmount = new int[]{ 9, 10, 11, 11, 11, 12, 12, 17, 23, 27 };
			break;
		case "Level 5":
			waveAmount = new int[]{ 12, 14, 14, 14, 15, 17, 18, 20, 22, 25 };
			break;
		case "Level 6":
			waveAmount = new int[]{ 18, 18, 18, 19, 20, 23, 25, 27, 30, 33 };
			break;
		}
	}
	void Start ()
	{
		// Statics keep their values across scene loads, so without this reset Cnt would carry over
		// from the previous level and index past waveAmount.
		Cnt = 0;
		RandomUnits = 2;
	}

	void Update()
	{
		//Создание противников на волну. Работает всегда, кроме паузы, проигрыша и перехода на новую волну.
		if (GameVars.waveDelayTimer <= 0f && GameVars.waveNumber < waveAmount.Length) {
			//Создание противников на волну. Работает только на первом левеле.

			if (Application.loadedLevelName == "Level 1" && !GameVars.isOver) {
                // While the tutorial is unfinished, a Level 1 wave spawns only when a tutorial
                // step allows it. If no step condition holds, nothing spawns, but Cnt, waveNumber
                // and the timer still advance below.
                if (PlayerPrefs.GetInt("isTutOver") == 0)
                {
                    // The second step sends one wave, then sets its flag so the wave is not sent
                    // again.
                    if (TutorialInGame.isFirstStepDone && !TutorialInGame.isSecondStepDone)
                    {
                        print("second");
                        Level1Waves(GameVars.SpawnPoints[0]);
                        TutorialInGame.isSecondStepDone = true;
                    }

                    if (TutorialInGame.isThirdStepDone && !isThirdStep)
                    {
                        isThirdStep = true;
                        TutorialInGame.isFourStepWaveSent = true;
                        print("third");
                        Level1Waves(GameVars.SpawnPoints[0]);
                    }

                    // This branch sets no flag, so once isFourStepDone is true a wave goes out
                    // every time the timer expires.
                    if (TutorialInGame.isFourStepDone)
                    {
                        print("four");
                        Level1Waves(GameVars.SpawnPoints[0]);
                    }
                }
                else
                {
                    // With the tutorial pref set to a non-zero value, Level 1 sends a wave on
                    // every timer expiry with no step checks.
                    print("isTutOver != 0");
                    Level1Waves(GameVars.SpawnPoints[0]);
                }

            }
            //Создание противников на волну. Работает только на втором левеле.
            else if (Application.loadedLevelName == "Level 2" && !GameVars.isOver) {
                Level2Waves(GameVars.SpawnPoints);
			}
            //Создание противников на волну. Работает только на третьем левеле.
            else if (Application.loadedLevelName == "Level 3" && !GameVars.isOver) {
                Level3Waves(GameVars.SpawnPoints);
            }
            //Создание противников на волну. Работает только на четвертом левеле.
            else if (Application.loadedLevelName == "Level 4" && !GameVars.isOver) {
                Level4Waves(GameVars.SpawnPoints);
            }
            //Создание противников на волну. Работает только на пятом левеле.
            else if (Application.loadedLevelName == "Level 5" && !GameVars.isOver) {
                Level5Waves(GameVars.SpawnPoints);
            }
            //Создание противников на волну. Работает только на шестом левеле.
            else if (Application.loadedLevelName == "Level 6" && !GameVars.isOver) {
                // Level 6 spawns every mob from the first spawn point, which matches Level6Waves
                // taking a single GameObject.
                Level6Waves(GameVars.SpawnPoints[0]);
            }
            //Создание противников на волну. Работает только на седьмом левеле.
            else if (Application.loadedLevelName == "Level 7" && !GameVars.isOver) {
                Level7Waves(GameVars.SpawnPoints);
            }
            // На ХардЛевеле.
            else if (Application.loadedLevelName ==  "HardLevel" && !GameVars.isOver) {
                // HardLevel never raises waveNumber below, so the waveAmount length check never
                // ends it. Each wave widens the random enemy pool by one type.
                HardLevel(GameVars.SpawnPoints);
                if (RandomUnits < Enemies.Length)
                    RandomUnits++;
            }
            // Counts every wave sent, HardLevel ones included.
            Cnt++;
			if (Application.loadedLevelName != "HardLevel")
				GameVars.waveNumber++;
			GameVars.waveDelayTimer = GameVars.waveCooldown;
		}
	}

	//Собсно сами волны для каждого уровня.
	private void Level1Waves(GameObject spawnPoint)
	{
		//КОСТЫЛЬ КОСТЫЛИЩЕ
		// The wave size comes from waveAmount[Cnt] while the enemy type comes from
		// GameVars.waveNumber; these two counters are expected to advance together.
		for (int i = 0; i < waveAmount[Cnt]; i++) {
			// Only waves 0 to 2 spawn anything. With Level 1's sizes of 3, 3, 3, wave 1 (Cnt 1)
			// makes three copies of Enemies[1], stacked upward from the spawn point.
			switch(GameVars.waveNumber){
			case 0: 
                    CreateMob(Enemies[0], spawnPoint, i); //zomb
                break;
            case 1: 
                    CreateMob(Enemies[1], spawnPoint, i); //zombScary
                    break;
            case 2:
                    CreateMob(Enemies[2], spawnPoint, i); //jumper
                    break;
            default: break;
			}
		}
	}
	/// <summary>
	/// Each case chooses a prefab slot and one of two spawn points. For example, wave 9 with Cnt 9
	/// reads waveAmount 24 and places 24 copies of Enemies[5] at spawnPoint[0].
	/// </summary>
	private void Level2Waves(GameObject[] spawnPoint)
	{
		//КОСТЫЛЬ КОСТЫЛИЩЕ
		for (int i = 0; i < waveAmount[Cnt]; i++) {
			switch(GameVars.waveNumber){
			case 0:
				//Пират
				CreateMob (Enemies[0], spawnPoint[1], i);
				break;
			case 1: 
				//Зомби
				CreateMob (Enemies[3], spawnPoint[0], i);
				break;
			case 2: 
				CreateMob(Enemies[2], spawnPoint[1], i);
				break;
			case 3:
				//Зомби
				CreateMob (Enemies[4], spawnPoint[1], i);
				break;
			case 4: 
				//Зомби
				CreateMob (Enemies[4], spawnPoint[0], i);
				break;
			case 5: 
				CreateMob(Enemies[5], spawnPoint[1], i);
				break;
			case 6: 
				//Радиоактивный Злой Робот
				CreateMob (Enemies[6], spawnPoint[1], i);
				break;
			case 7:
				//Радиоактивный Злой Робот
				CreateMob (Enemies[4], spawnPoint[0], i);
				break;
			case 8: 
				CreateMob(Enemies[5], spawnPoint[1], i);
				break;
			case 9: 
				CreateMob(Enemies[5], spawnPoint[0], i);
				break;
			default: break;
			}
		}
	}
	/// <summary>
	/// Same slot table as Level4Waves, apart from the boost panel in wave 3 and the difficulty
	/// change in wave 5.
	/// </summary>
	private void Level3Waves(GameObject[] spawnPoint)
	{
		//КОСТЫЛЬ КОСТЫЛИЩЕ
		for (int i = 0; i < waveAmount[Cnt]; i++) {
			switch(GameVars.waveNumber){
			case 0:
				// Композитная броня
				CreateMob (Enemies[0], spawnPoint[0], i);
				break;
			case 1: 
				// Халк
				CreateMob (Enemies[3], spawnPoint[0], i);
				break;
			case 2: 
				// Брутальная атака
				CreateMob (Enemies[4], spawnPoint[1], i);
				break;
			case 3:
				// Бустер
				if (!BoostPanel.Instance.isOpenBoostPanel && PlayerPrefs.GetInt ("BoostPanel") != 1) {
					BoostPanel.Instance.OpenBoostPanel ();
				}
				// Брутальная атака
				CreateMob (Enemies[4], spawnPoint[1], i);
				break;
			case 4: 
				// Последнее дыхание
				CreateMob (Enemies[4], spawnPoint[0], i);
				break;
			case 5: 
				// Raises the shared speed and difficulty factors from wave 5. They are written
				// once per mob with the same values, and nothing here resets them.
				GameVars.levelSpeedKoef = 1.7f;
				GameVars.levelKoef = 1.4f;
				// Рефлектор
				CreateMob(Enemies[5], spawnPoint[1], i);
				break;
			case 6: 
				// Баум!
				CreateMob (Enemies[6], spawnPoint[1], i);
				break;
			case 7:
				// Последнее дыхание
				CreateMob (Enemies[4], spawnPoint[0], i);
				break;
			case 8: 
				// Силовое поле
				CreateMob(Enemies[5], spawnPoint[1], i);
				break;
			case 9: 
				// Силовое поле
				CreateMob(Enemies[5], spawnPoint[0], i);
				break;
			default: break;
			}
		}
	}
	/// <summary>
	/// Wave sizes for this level run from 9 up to 27 in the last wave.
	/// </summary>
	private void Level4Waves(GameObject[] spawnPoint)
	{
		//КОСТЫЛЬ КОСТЫЛИЩЕ
		for (int i = 0; i < waveAmount[Cnt]; i++) {
			switch(GameVars.waveNumber){
			case 0:
				// Композитная броня
				CreateMob (Enemies[0], spawnPoint[0], i);
				break;
			case 1: 
				// Халк
				CreateMob (Enemies[3], spawnPoint[0], i);
				break;
			case 2: 
				// Брутальная атака
				CreateMob (Enemies[4], spawnPoint[1], i);
				break;
			case 3:
				// Брутальная атака
				CreateMob (Enemies[4], spawnPoint[1], i);
				break;
			case 4: 
				// Последнее дыхание
				CreateMob (Enemies[4], spawnPoint[0], i);
				break;
			case 5: 
				// Силовое поле
				CreateMob(Enemies[5], spawnPoint[1], i);
				break;
			case 6: 
				// Баум!
				CreateMob (Enemies[6], spawnPoint[1], i);
				break;
			case 7:
				// Последнее дыхание
				CreateMob (Enemies[4], spawnPoint[0], i);
				break;
			case 8: 
				// Силовое поле
				CreateMob(Enemies[5], spawnPoint[1], i);
				break;
			case 9: 
				// Силовое поле
				CreateMob(Enemies[5], spawnPoint[0], i);
				break;
			default: break;
			}
		}
	}
	/// <summary>
	/// Uses the same case table as Level4Waves. Spawning differs only through waveAmount and the
	/// Level 5 layout in SpawnPosition, which queues mobs upward at both spawn points.
	/// </summary>
	private void Level5Waves(GameObject[] spawnPoint)
	{
		//КОСТЫЛЬ КОСТЫЛИЩЕ
		for (int i = 0; i < waveAmount[Cnt]; i++) {
			switch(GameVars.waveNumber){
			case 0:
				// Композитная броня
				CreateMob (Enemies[0], spawnPoint[0], i);
				break;
			case 1: 
				// Халк
				CreateMob (Enemies[3], spawnPoint[0], i);
				break;
			case 2: 
				// Брутальная атака
				CreateMob (Enemies[4], spawnPoint[1], i);
				break;
			case 3:
				// Брутальная атака
				CreateMob (Enemies[4], spawnPoint[1], i);
				break;
			case 4: 
				// Последнее дыхание
				CreateMob (Enemies[4], spawnPoint[0], i);
				break;
			case 5: 
				// Силовое поле
				CreateMob(Enemies[5], spawnPoint[1], i);
				break;
			case 6: 
				// Баум!
				CreateMob (Enemies[6], spawnPoint[1], i);
				break;
			case 7:
				// Последнее дыхание
				CreateMob (Enemies[4], spawnPoint[0], i);
				break;
			case 8: 
				// Силовое поле
				CreateMob(Enemies[5], spawnPoint[1], i);
				break;
			case 9: 
				// Силовое поле
				CreateMob(Enemies[5], spawnPoint[0], i);
				break;
			default: break;
			}
		}
	}
	/// <summary>
	/// Takes one spawn point, and SpawnPosition for Level 6 queues mobs to the left of it, one
	/// diagonal per mob.
	/// </summary>
	private void Level6Waves(GameObject spawnPoint)
	{
		
		//КОСТЫЛЬ КОСТЫЛИЩЕ
		for (int i = 0; i < waveAmount[Cnt]; i++) {

			switch (GameVars.waveNumber) {
			case 0:
				// Зомби
				CreateMob (Enemies [0], spawnPoint, i);
				break;
			case 1: 
				// Зомби со Сканером
				CreateMob (Enemies [1], spawnPoint, i);
				break;
			case 2: 
				CreateMob (Enemies [2], spawnPoint, i);
				break;
			case 3:
				// Последний приготовился...
				CreateMob (Enemies [2], spawnPoint, i);
				break;
			case 4: 
				// Клинок
				CreateMob (Enemies [2], spawnPoint, i);
				break;
			case 5: 
				// Броненосный орк
				CreateMob (Enemies [3], spawnPoint, i);
				break;
			case 6: 
				// Животное
				print("speed");
				CreateMob (Enemies [4], spawnPoint, i);
				break;
			case 7:
				// Животное
				print("speed");
				CreateMob (Enemies [4], spawnPoint, i);
				break;
			case 8: 
				// Животное
				CreateMob (Enemies [4], spawnPoint, i);
				break;
			case 9: 
				// Великий некромант
				CreateMob (Enemies [5], spawnPoint, i);
				break;
			default: break;
			}
		}
	}
	private void Level7Waves(GameObject[] spawnPoint)
	{

		//КОСТЫЛЬ КОСТЫЛИЩЕ
		int cnt = 0;
		for (int i = 0; i < waveAmount[Cnt]; i++) {
		
			switch (GameVars.waveNumber) {
			case 0:
				// Mobs 0 to 19 are sped-up Enemies[0] at spawnPoint[0]; any after that are
				// Enemies[4] at spawnPoint[1].
				if (cnt < 20) {
					// Зомби
					CreateMob (Enemies [0], spawnPoint [0], i, true);
				} else if(cnt >= 20){
					// Броненосный орк
					CreateMob (Enemies [4], spawnPoint [1], i);
				}
				break;
			case 1: 
				// Звон
				CreateMob (Enemies [2], spawnPoint [0], i);
				break;
			case 2: 
				if (cnt < 10) {
					// Шипомёт
					CreateMob (Enemies [12], spawnPoint [0], i, true);
				} else if (cnt >= 10) {
					// Страхолюдище
					CreateMob (Enemies [13], spawnPoint [0], i);
				}
				break;
			case 3: 
				if (cnt < 10) {
					// Вампир-жнец
					CreateMob (Enemies [6], spawnPoint [0], i);
				} else if (cnt >= 10 && cnt < 20) {
					// Шипомёт
					CreateMob (Enemies [12], spawnPoint [1], i);
				} else if(cnt >= 20){
					// Давало
					CreateMob (Enemies [11], spawnPoint [1], i);
				}
				break;
			case 4: 
				// Коготь скорпиона
				CreateMob (Enemies [9], spawnPoint [1], i);
				break;
			case 5: 
				// Взрыватель
				CreateMob (Enemies [5], spawnPoint [1], i);
				break;
			case 6: 
				if (cnt < 40) {
					// Здоровяк
					CreateMob (Enemies [3], spawnPoint [0], i, true);
				} else if (cnt >= 40) {
					// Худышка
					CreateMob (Enemies [7], spawnPoint [1], i);
				}
				break;
			case 7:
				// Коготь скорпиона
				CreateMob (Enemies [9], spawnPoint [1], i, true);
				break;
			case 8: 
				// Гигантский дракон
				CreateMob (Enemies [10], spawnPoint [1], i);
				break;
			case 9: 
				// Only the first two mobs of the last wave are Enemies[9]; the rest are
				// Enemies[10].
				if (cnt < 2) {
					// Коготь скорпиона
					CreateMob (Enemies [9], spawnPoint [0], i);
				} else if (cnt >= 2) {
					// Гигантский дракон
					CreateMob (Enemies [10], spawnPoint [1], i);
				}
				break;
			default:
				break;
			}

			cnt++;
		}
	}
	private void HardLevel(GameObject[]  spawnPoint)
    {
        // The wave size is one draw between 10 and 49.
        int amount = Random.Range(10, 50);
        for (int i = 0; i < amount; i++)
        {
            CreateMob(Enemies[Random.Range(0, RandomUnits)], spawnPoint[Random.Range(0, spawnPoint.Length)], i);
        }
    }

	//Работа по созданию и интеграции создонов на карту.
	private void CreateMob(GameObject mob, GameObject spawnPoint, int i)
	{
		// The gap comes from the prefab's UISprite, not the new copy's. A 30 by 40 sprite gives a
		// diagonal of 50, so mob i sits 50·i units from the spawn point.
		var enemy = NGUITools.AddChild(Root, mob);
		_sprite = mob.GetComponent<UISprite> ();
		float diagonal = Mathf.Sqrt (Mathf.Pow(_sprite.width,2) + Mathf.Pow(_sprite.height,2));
        SpawnPosition(enemy, spawnPoint,i,diagonal);

        // The prefab must carry EnemyAI and UISprite. If GetComponent finds none, it returns null
        // and the member access throws.
        enemy.GetComponent<EnemyAI>().spawnPoint = spawnPoint;
	}
	/// <summary>
	/// Same as the three-argument overload plus an optional speed boost; among the methods here,
	/// only Level7Waves calls it.
	/// </summary>
	protected virtual void CreateMob(GameObject mob, GameObject spawnPoint, int i, bool speedChange)
	{
		var enemy = NGUITools.AddChild(Root, mob);
		_sprite = mob.GetComponent<UISprite> ();
		float diagonal = Mathf.Sqrt (Mathf.Pow(_sprite.width,2) + Mathf.Pow(_sprite.height,2));
        SpawnPosition(enemy, spawnPoint, i, diagonal);

        enemy.GetComponent<EnemyAI>().spawnPoint = spawnPoint;

		if (speedChange) {
			// Adds 1.5 times the current speed, so the mob ends at 2.5 times its speed; a speed of
			// 2 becomes 5.
			enemy.GetComponent<EnemyAI>().CurrentSpeed += enemy.GetComponent<EnemyAI>().CurrentSpeed*1.5f;
		}
	}
	/// <summary>
	/// Offsets mob i by i diagonals from the spawn point along one axis per level, so a wave forms
	/// a queue and mob 0 sits on the spawn point itself.
	/// </summary>
	private void SpawnPosition(GameObject enemy, GameObject spawnPoint, int i, float diagonal)
    {
        // Level 7 and HardLevel have no case of their own and line their mobs up as Level 1 does.
        switch (Application.loadedLevelName)
        {
            default:
            case "Level 1":
                enemy.transform.localPosition = new Vector2(spawnPoint.transform.localPosition.x, spawnPoint.transform.localPosition.y + (i * diagonal));
                break;
            case "Level 2":
                // Level 2: the point named spawnPoint1 queues to the left, and any other point
                // queues to the right.
                if (spawnPoint.name == "spawnPoint1")
                {
                    enemy.transform.localPosition = new Vector2(spawnPoint.transform.localPosition.x - (i * diagonal), spawnPoint.transform.localPosition.y);
                }
                else
                {
                    enemy.transform.localPosition = new Vector2(spawnPoint.transform.localPosition.x + (i * diagonal), spawnPoint.transform.localPosition.y);
                }
                break;
            case "Level 3":
                // Level 3: spawnPoint1 queues upward, and other points queue to the right.
                if (spawnPoint.name == "spawnPoint1")
                {
                    enemy.transform.localPosition = new Vector2(spawnPoint.transform.localPosition.x, spawnPoint.transform.localPosition.y + (i * diagonal));
                }
                else
                {
                    enemy.transform.localPosition = new Vector2(spawnPoint.transform.localPosition.x + (i * diagonal), spawnPoint.transform.localPosition.y);
                }
                break;
            case "Level 4":
                // Level 4: spawnPoint1 queues to the left, and other points queue upward.
                if (spawnPoint.name == "spawnPoint1")
                {
                    enemy.transform.localPosition = new Vector2(spawnPoint.transform.localPosition.x - (i * diagonal), spawnPoint.transform.localPosition.y);
                }
                else
                {
                    enemy.transform.localPosition = new Vector2(spawnPoint.transform.localPosition.x, spawnPoint.transform.localPosition.y + (i * diagonal));
                }
                break;
            case "Level 5":
                if (spawnPoint.name == "spawnPoint1")
                {
                    enemy.transform.localPosition = new Vector2(spawnPoint.transform.localPosition.x, spawnPoint.transform.localPosition.y + (i * diagonal));
                }
                else
                {
                    enemy.transform.localPosition = new Vector2(spawnPoint.transform.localPosition.x, spawnPoint.transform.localPosition.y + (i * diagonal));
                }
                break;
            case "Level 6":
                enemy.transform.localPosition = new Vector2(spawnPoint.transform.localPosition.x - (i * diagonal), spawnPoint.transform.localPosition.y);
                break;
        }
    }
}
