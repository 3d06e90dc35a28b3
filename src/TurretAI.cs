/*
 * Drives one placed turret. Each frame while play runs, it keeps or replaces its target, turns the
 * sprite animation to one of four facings by the angle toward the target, and fires copies of the
 * Bullet template from that facing's muzzle position. Shots are spaced by shootTimer. When ammo
 * runs out or GameVars.EnemyCount reaches zero, reloadTimer runs with a shrinking copy of
 * reloadBar. NextTarget and FindTarget choose the nearest living enemy from GameVars.EnemyList and
 * give it to the Bullet template's BulletAI. Start reads the muzzle children and bar width that
 * Update relies on.
 */
using UnityEngine;

public class TurretAI : MonoBehaviour {

	/// <summary>
	/// Current facing; main uses the "tower_" animation prefix and posBulletDown when firing.
	/// </summary>
	private enum rotateStates {main, left, right, back}
	private rotateStates state;
	
	public float Damage = 10f;
	public float maxDistance = 10f;
	public float minDistance = 1f;
	public float rotationSpeed = 2f;
    public float attackSpeed = 10f;
    public float shootCooldown = 0.5f;
    public float reloadCooldown = 2f;
	public int ammo = 10;

	/// <summary>
	/// Magazine size taken from the inspector ammo in Awake, used to refill ammo when a reload
	/// starts.
	/// </summary>
	private int ammobag;

	public GameObject[] AllTargets;
	public GameObject currentTarget;
	public GameObject Ground;
	public GameObject Fire;
	public GameObject Bullet;
	private GameObject Root;
	public GameObject tmp,tmp2;
	public GameObject reloadBar;
	public GameObject reloadBarChanged;
	public GameObject BonusAura;

	//Изменения по значениям визуальной полоски перезарядки.
	private float maxBar;

	public float TowerPrice;
	public float updTowerPrice;
	public float updDamage;
	public float updDistance;

    /// <summary>
    /// Counts down between shots, scaled by Navigation.timeScaling. A shot fires only when the
    /// value is exactly 0, which the clamp in Update provides.
    /// </summary>
    public float shootTimer;
    /// <summary>
    /// Above 0 while reloading. Firing waits until Update clamps it back to exactly 0.
    /// </summary>
    public float reloadTimer;

    public int updAmmo;

	UISpriteAnimation anim;

	Vector2 posBulletDown; //Первый уровень турели
	Vector2 posBulletLeft;//Первый уровень турели
	Vector2 posBulletRight;//Первый уровень турели
	Vector2 posBulletBack;//Первый уровень турели
	Vector2 posBulletDown2; //Второй уровень турели
	Vector2 posBulletLeft2;//Второй уровень турели
	Vector2 posBulletRight2;//Второй уровень турели
	Vector2 posBulletBack2;//Второй уровень турели

	void Awake()
	{
		ammobag = ammo;
		state = rotateStates.main;
		Root = GameObject.Find ("UI Root");
		anim = GetComponent<UISpriteAnimation>();
	}
	// Use this for initialization
	void Start () {
		// Tower type 2 prefabs, which fire two projectiles, name their muzzle children with a 1
		// suffix and have a second set ending in 2.
		if (GetComponent<TurretHP> ().towerType == 2) {
			posBulletDown = transform.FindChild ("posBulletDown1").localPosition;
			posBulletLeft = transform.FindChild ("posBulletLeft1").localPosition;
			posBulletRight = transform.FindChild ("posBulletRight1").localPosition;
			posBulletBack = transform.FindChild ("posBulletBack1").localPosition;
			posBulletDown2 = transform.FindChild ("posBulletDown2").localPosition;
			posBulletLeft2 = transform.FindChild ("posBulletLeft2").localPosition;
			posBulletRight2 = transform.FindChild ("posBulletRight2").localPosition;
			posBulletBack2 = transform.FindChild ("posBulletBack2").localPosition;
		} else {
			posBulletDown = transform.FindChild ("posBulletDown").localPosition;
			posBulletLeft = transform.FindChild ("posBulletLeft").localPosition;
			posBulletRight = transform.FindChild ("posBulletRight").localPosition;
			posBulletBack = transform.FindChild ("posBulletBack").localPosition;
		}

		// The bar's full-width x scale; the shrinking copy is drawn at this width times the
		// remaining fraction of reloadCooldown.
		maxBar = reloadBar.transform.localScale.x;


    }
	
	// Update is called once per frame
	//Атака по врагу. 
	void  Update()
    {
		// Only turrets tagged placed act, so a turret that is not yet placed does nothing here.
		if (!GameVars.PauseCheck && !GameVars.isOver && this.gameObject.tag == "placed")
		{

			//Регулировка звука турельки.
			if (GameVars.PauseCheck || GameVars.isOver)
				GetComponent<AudioSource>().volume = SoundMusic.soundVolume;
			else
				GetComponent<AudioSource>().volume = SoundMusic.soundVolume;


			//Перезарядка
			if (reloadTimer > 0)
            {
				// The bar copy is created on the first reload frame and reused until the clamp
				// further down destroys it.
				if (reloadBarChanged == null)
					reloadBarChanged = NGUITools.AddChild (this.gameObject, reloadBar);
				
				reloadBarChanged.SetActive (true);
				reloadBarChanged.transform.localPosition = reloadBar.transform.localPosition;
				reloadBarChanged.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, 135));
				// With maxBar 1 and reloadCooldown 2, a reloadTimer of 0.5 gives an x scale of
				// 0.25, so the bar shrinks to nothing as the reload ends.
				reloadBarChanged.transform.localScale = new Vector3 (maxBar * (reloadTimer / reloadCooldown), reloadBarChanged.transform.localScale.y, reloadBarChanged.transform.localScale.z);
                reloadTimer -= Time.deltaTime * Navigation.timeScaling;

				Fire.SetActive (false);
				Bullet.SetActive (false);

				if (anim)
					anim.enabled = false;
            }


			//Если врагов поблизости не обнаружено, тогда все обнуляется и поиск нового врага.
			if (currentTarget != null) {
				if (!currentTarget.GetComponent<EnemyHP> ().deathCheck) {
					float Distance = Vector2.Distance (this.gameObject.transform.localPosition, currentTarget.transform.localPosition);
					if (Distance > minDistance && Distance < maxDistance) {
						// Only the z Euler angle of this rotation is used, picking one of four
						// sectors: above 315 or up to 45 is back, 225 to 315 is right, 135 to 225
						// is main, and 45 to 135 is left. The animation prefix adds towerType and
						// TurretLevel, for example towerLeft_2_1.
						Quaternion rotation = Quaternion.LookRotation (transform.localPosition - currentTarget.transform.localPosition, Vector3.forward);
						rotation.x = 0f;
						rotation.y = 0f;
						if (rotation.eulerAngles.z > 315 || rotation.eulerAngles.z <= 45) {
							state = rotateStates.back; 
							anim.namePrefix = "towerBack_" + GetComponent<TurretHP>().towerType.ToString()+"_"+GetComponent<TurretHP>().TurretLevel.ToString();
						}
						if (rotation.eulerAngles.z < 315) {
							if (rotation.eulerAngles.z >= 225) {
							state = rotateStates.right; 
								anim.namePrefix = "towerRight_" + GetComponent<TurretHP>().towerType.ToString()+"_"+GetComponent<TurretHP>().TurretLevel.ToString();
							}
						}
						if (rotation.eulerAngles.z < 225) {
							if (rotation.eulerAngles.z >= 135) {
							state = rotateStates.main; 
								anim.namePrefix = "tower_" + GetComponent<TurretHP>().towerType.ToString()+"_"+GetComponent<TurretHP>().TurretLevel.ToString();
							}
						}
						if (rotation.eulerAngles.z < 135) {
							if (rotation.eulerAngles.z >= 45) {
							state = rotateStates.left;
								anim.namePrefix = "towerLeft_" + GetComponent<TurretHP>().towerType.ToString()+"_"+GetComponent<TurretHP>().TurretLevel.ToString();
							}
						}

                        // The countdown can overshoot below zero. Clamping to exactly 0 lets the
                        // check below pass and removes the reload bar.
                        if (reloadTimer < 0) {
                            reloadTimer = 0;
							Destroy(reloadBarChanged);
						}
						
                        if (reloadTimer == 0) {
                            if (shootTimer > 0)
                                shootTimer -= Time.deltaTime * Navigation.timeScaling;
                            if (shootTimer < 0)
                                shootTimer = 0;
                            if (shootTimer == 0) {
								GetComponent<AudioSource>().volume = SoundMusic.soundVolume;
								GetComponent<AudioSource>().Play();

								if (anim)
								{
									string cutStr = GetComponent<UISprite>().spriteName;

									// Drops the last two characters of the current sprite name to
									// get the animation prefix; a name shorter than two characters
									// makes Remove throw.
									cutStr = cutStr.Remove(cutStr.Length - 2);
									
									anim.enabled = true;
									anim.namePrefix = cutStr;
									
								}

								// Bullet copies start under Fire and take a muzzle position, then
								// are reparented to Root. Setting Transform.parent keeps their
								// world position, so each shot leaves from where it was placed.
								tmp = NGUITools.AddChild(Fire, Bullet);

								if (GetComponent<TurretHP> ().towerType == 2)
									tmp2 = NGUITools.AddChild(Fire, Bullet);

								#region Меняем позицию снаряда.
								switch (state) {
								case rotateStates.main:
									tmp.transform.localPosition = posBulletDown;
									if (GetComponent<TurretHP> ().towerType == 2) {
										tmp2.transform.localPosition = posBulletDown2;
										tmp2.transform.parent = Root.transform;
										tmp2.SetActive(true);
									}
									break;
								case rotateStates.back:
									tmp.transform.localPosition = posBulletBack;
									if (GetComponent<TurretHP> ().towerType == 2) {
										tmp2.transform.localPosition = posBulletBack2;
										tmp2.transform.parent = Root.transform;
										tmp2.GetComponent<UISprite>().depth = 2;
										tmp2.SetActive (true);
									}
									// Backward shots get depth 2; the other facings keep the
									// template's depth.
									tmp.GetComponent<UISprite>().depth = 2;
									break;
								case rotateStates.left:
									tmp.transform.localPosition = posBulletLeft;
									if (GetComponent<TurretHP> ().towerType == 2) {
										tmp2.transform.localPosition = posBulletLeft2;
										tmp2.transform.parent = Root.transform;
										tmp2.SetActive(true);
									}
									break;
								case rotateStates.right:
									tmp.transform.localPosition = posBulletRight;
									if (GetComponent<TurretHP> ().towerType == 2) {
										tmp2.transform.localPosition = posBulletRight2;
										tmp2.transform.parent = Root.transform;
										tmp2.SetActive(true);
									}
									break;
								}
								#endregion
								tmp.transform.parent = Root.transform;		
								tmp.SetActive(true);
								ammo--;
								shootTimer = shootCooldown;
							}
							// A reload starts when the magazine is empty or no enemies remain, and
							// ammo is refilled at once. With ammo 10, that is ten shots, then
							// reloadCooldown seconds of reload.
							if (ammo <= 0 || GameVars.EnemyCount == 0) {
								reloadTimer = reloadCooldown;
								ammo = ammobag;
							}
						}
					}
					else {
						// The target is outside the range band, so it is dropped and the last
						// bullet copies destroyed; on the next frame the null target sends Update
						// into NextTarget.
						currentTarget = null;
						if (anim)
							anim.enabled = false;
						Destroy (tmp);

						if (GetComponent<TurretHP> ().towerType == 2)
							Destroy(tmp2);
					}
                }
                else
                {
                    // The target has died, so a new one is chosen straight away.
                    NextTarget();
                }
            }
            else
            {
                NextTarget();
            }
        }
		// Runs outside the placed check, so every turret silences itself and hides the Bullet
		// template while paused.
		if (GameVars.PauseCheck) {
			Bullet.SetActive (false);
			GetComponent<AudioSource>().Stop();
		}
    }


	void NextTarget()
	{
        // Fire, Bullet and the animation are always switched off here, even when a target is
        // found; firing turns the animation back on.
        currentTarget = FindTarget();
		Bullet.GetComponent<BulletAI>().target = currentTarget;
		Fire.SetActive(false);
		Bullet.SetActive(false);

		if (anim)
			anim.enabled = false;
	}

    /// <summary>
    /// Returns the living enemy nearest by local position, with Distance 0 meaning nothing has been
    /// found yet. It returns null when there is no living enemy or when the nearest is farther than
    /// maxDistance.
    /// </summary>
    public GameObject FindTarget()
    {

		float Distance = 0;
        GameObject minTarget = null;
		
		// ToArray takes a copy, so the loop walks a fixed snapshot of GameVars.EnemyList.
		var TargetList = GameVars.EnemyList.ToArray() ;
		foreach (GameObject inTarget in TargetList)
		{
			if (!inTarget.GetComponent<EnemyHP>().deathCheck)
			{
				if (Vector2.Distance(inTarget.transform.localPosition, this.gameObject.transform.localPosition) < Distance || Distance == 0)
				{
					Distance = Vector2.Distance(inTarget.transform.localPosition, this.gameObject.transform.localPosition);
					minTarget = inTarget;
				}
			}
		}
		return Distance > maxDistance ? null : minTarget;
    }
}
