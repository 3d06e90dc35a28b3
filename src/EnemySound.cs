/*
 * Keeps an enemy type's shared loop at the global volume and stops it when its user count reaches
 * zero.
 */
using UnityEngine;

public class EnemySound : MonoBehaviour
{
    private AudioSource snd;
    public int EnemiesCount;

    void Awake()
    {
        snd = GetComponent<AudioSource>();
    }
    
	void Start () {
	
	}
	
	void Update () {
        snd.volume = SoundMusic.soundVolume;

        if (EnemiesCount == 0)
            snd.Stop();
	}
}
