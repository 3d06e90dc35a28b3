/*
 * Shows a floating coin popup for a killed enemy's reward. GetParams must store the price before
 * Start, because Start writes EnemyPrice into the first child's label, tweens the popup 100 units
 * up over one second and plays a random coin clip at the shared sound volume. Update then destroys
 * the popup after one second or on pause.
 */
using UnityEngine;

public class AddMoney : MonoBehaviour {
	public float EnemyPrice;
	public Vector3 enemyPos;
	public AudioClip[] CoinSounds;
	private float time;
	private AudioSource sndSource;

	public void GetParams(Vector3 parentPos, float price) {
		enemyPos = parentPos;
		EnemyPrice = price;
	}

	void Awake() {
		time = 0;
		sndSource = GetComponent<AudioSource>();
	}
	// Use this for initialization
	void Start () {
		TweenPosition.Begin(gameObject, 1.0f, new Vector2(gameObject.transform.localPosition.x,
		                    gameObject.transform.localPosition.y + 100));
		gameObject.transform.GetChild(0).GetComponent<UILabel>().text = EnemyPrice.ToString();
		sndSource.volume = SoundMusic.soundVolume;
		sndSource.clip = CoinSounds[Random.Range(0, CoinSounds.Length)];
		sndSource.Play();
	}

	void Update() {
		// Unscaled time keeps the one-second lifetime independent of Time.timeScale.
		time += Time.unscaledDeltaTime;
		if (time > 1.0f || GameVars.PauseCheck) {
			Destroy(gameObject);
		}
		if (sndSource.isPlaying)
		{
			if (GameVars.isOver == true || GameVars.PauseCheck == true)
				sndSource.Stop();
		}
	}
}
