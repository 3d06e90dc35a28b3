/*
 * Every frame, mutes the main UI camera's AudioSource when Navigation.MusicEnabled is false and
 * unmutes it when true. The result is mirrored in the static MusicCheck.
 */
using UnityEngine;

public class MusicScript : MonoBehaviour {

    public static bool MusicCheck;

	// Use this for initialization
	void Awake ()
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
	    MusicCheck = !Navigation.MusicEnabled;
	    MuteCheck();
	}

    private void MuteCheck()
    {
        if (MusicCheck == false)
        {
            UICamera.mainCamera.GetComponent<AudioSource>().mute = false;
        }
        else if (MusicCheck == true)
        {
            UICamera.mainCamera.GetComponent<AudioSource>().mute = true;
        }
    }
}
