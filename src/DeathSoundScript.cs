using UnityEngine;

public class DeathSoundScript : MonoBehaviour {
	private AudioSource src;
	private float t;

	void Awake() {
		t = 0;	
		if (GetComponent<AudioSource>()) {
			src = GetComponent<AudioSource>();
			src.volume = SoundMusic.soundVolume;
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		t += Time.deltaTime;
		// With a source, the object lives until the clip ends, at most two seconds. Without one,
		// it is removed after 0.2 s.
		if (src) {
			if (!src.isPlaying || t > 2.0f)
				Destroy (gameObject);
		} else if (t > 0.2f) {
			Destroy (gameObject);
		}
	}

	void OnDestroy() {
	}
}
