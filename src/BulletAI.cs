/*
 * Moves a projectile toward its tower's current target. Awake reads speed and target from the
 * tower's TurretAI, so tower must already be set when the bullet is created. Each physics step
 * moves it bulletSpeed * 0.3 * timeScaling toward the target. On arrival it flashes the target,
 * subtracts Damage and destroys itself; it also destroys itself once the tower or target is gone.
 */
using UnityEngine;

public class BulletAI : MonoBehaviour {
	public GameObject target;
	public GameObject tower;
	public Transform Bullet;
	public bool targetCheck;
	private EnemyHP hp;
	private float dmg;
	public float bulletSpeed = 10f;
	public AudioClip boom;

	void Awake() {
		Bullet = transform;
		bulletSpeed = tower.GetComponent<TurretAI>().attackSpeed;
		target = tower.GetComponent<TurretAI>().currentTarget;
		targetCheck = false;
	}

	void Start() {
		hp = target.GetComponent<EnemyHP>();
		dmg = tower.GetComponent<TurretAI>().Damage;
	}

	void FixedUpdate() {
		if (tower == null) {
			Destroy(this.gameObject);
		} else if (target != null) {
			Bullet.localPosition = Vector3.MoveTowards(Bullet.localPosition, 
			                                           target.transform.localPosition, bulletSpeed * 0.3f * Navigation.timeScaling);
			// Because && binds tighter than ||, the position check applies only to Tower6; Tower4
			// and Tower5 turn every step.
			if (tower.name == "Tower4(Clone)" || tower.name == "Tower5(Clone)" 
			    || tower.name == "Tower6(Clone)" && Bullet.localPosition != target.transform.localPosition) {
				if (Bullet != null && target != null) {
					Quaternion look = Quaternion.LookRotation (Bullet.localPosition - target.transform.localPosition, Vector3.forward);
					look.x = 0.0f;
					look.y = 0.0f;
					Bullet.rotation = Quaternion.Slerp (Bullet.rotation, 
					                                    look, Time.deltaTime * bulletSpeed * Navigation.timeScaling);
				}
			}
			// MoveTowards lands exactly on the target once the remaining distance fits in one
			// step, which makes this equality test true.
			if (Bullet.localPosition == target.transform.localPosition && hp != null) {
				target.GetComponent<EnemyHP>().ChangeColorDamage();
				hp.ChangeHP(-dmg);
				if(tower.name == "Tower2(Clone)") {
					tower.GetComponent<TurretMenu>().BoomPlay();
				}
				Destroy(this.gameObject);
			}

		} else if (target == null) {
			Destroy(this.gameObject);
		}
	}
}
