/*
 * In Awake, shows the iPhone or iPad road depending on StartScene.currentDevice. For any device
 * string other than "iphone", it also moves baseObject to a fixed local position chosen by the
 * active scene name ("Level 1" to "Level 6"). On "Level 6" it also hides radarLevel6.
 */
using UnityEngine;

public class ChangeDeviceInGame : MonoBehaviour
{
    public GameObject roadIpad, roadIphone, radarLevel6, baseObject;
    void Awake()
    {
        // Running in Awake means the Start methods of other objects in the scene already see the
        // chosen road and base position.
        ChangeRoad();
    }

    void ChangeRoad()
    {
        if (StartScene.currentDevice == "iphone")
        {
            roadIpad.SetActive(false);
            roadIphone.SetActive(true);
        }
        else
        {
            // A scene with a name outside the six leaves baseObject where the scene placed it, but
            // the iPad road is still shown.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level 1")
            {
                baseObject.transform.localPosition = new Vector2(233, -520);
            }
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level 2")
            {
                baseObject.transform.localPosition = new Vector2(371, -535);
            }
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level 3")
            {
                baseObject.transform.localPosition = new Vector2(-313, -472);
            }
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level 4")
            {
                baseObject.transform.localPosition = new Vector2(-243, -488);
            }
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level 5")
            {
                baseObject.transform.localPosition = new Vector2(-406, -511);
            }
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level 6")
            {
                baseObject.transform.localPosition = new Vector2(390, -481);
                radarLevel6.SetActive(false);
            }
            roadIpad.SetActive(true);
            roadIphone.SetActive(false);
        }
    }
	
	void Update ()
    {
	}
}
