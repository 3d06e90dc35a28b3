/*
 * Plays the radar sprites as a flip-book after a 3 s start delay. Each frame shows for `frame`
 * seconds. Once the list is used up, the index resets and the coroutine waits `delay` seconds. The
 * radar sound plays at the start of each pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimationRadar : MonoBehaviour
{
    int index;
    public List<Sprite> radar = new List<Sprite>();
    public float frame = 0.01f;
    public float delay = 0.5f;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(DelayFirstStart());
    }

    IEnumerator DelayFirstStart()
    {
        yield return new WaitForSeconds(3f);
        StartCoroutine(ChangeSprite());
        PlaySoundRadar();
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator ChangeSprite()
    {
        // Each call shows one sprite, then starts a fresh coroutine for the next. With 10 sprites
        // and frame 0.01, a pass takes at least about 0.1 s plus the 0.5 s delay.
        if (index < radar.Count)
        {
            GetComponent<UI2DSprite>().sprite2D = radar[index];
            index++;
            yield return new WaitForSeconds(frame);
            StartCoroutine(ChangeSprite());
        }
        else
        {
            index = 0;
            yield return new WaitForSeconds(delay);
            StartCoroutine(ChangeSprite());
            PlaySoundRadar();
        }
    }

    void PlaySoundRadar()
    {
        // The volume is read from SoundMusic on each play, so a changed setting applies from the
        // next sweep.
        GetComponent<AudioSource>().volume = SoundMusic.soundVolume;
        GetComponent<AudioSource>().Play();
    }
}
