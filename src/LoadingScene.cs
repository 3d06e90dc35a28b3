using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading scene loads the scene named before it was opened.
/// </summary>
public class LoadingScene : MonoBehaviour
{
    public static string sceneName;

    void Start()
    {
        SceneManager.LoadScene(sceneName);
    }
}
