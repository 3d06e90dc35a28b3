using UnityEngine;

public class SoundMusic : MonoBehaviour
{
    /// <summary>
    /// The volume every sound effect takes: 1 with sound on, 0 with it off.
    /// </summary>
    public static float soundVolume
    {
        get { return Navigation.SoundEnabled ? 1f : 0f; }
    }
}
