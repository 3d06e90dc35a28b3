/*
 * Shows a boost panel that stops game speed while it is open, along with a bouncing arrow hint.
 * Start registers the first instance as Instance, moves the arrow to y -382 unless the device is
 * "iphone", sets the label texts from Words, and starts the arrow swinging 100 units down and back
 * every 4 s. OpenBoostPanel saves Navigation.timeScaling and sets it to 0. CloseBoostPanel
 * restores the saved value and stores "BoostPanel" = 1 in PlayerPrefs.
 */
using System.Collections;
using UnityEngine;

public class BoostPanel : MonoBehaviour
{
    public static BoostPanel Instance;
    public GameObject panel;
    public UILabel openBoostLabel;
    public UILabel infoLabel;
    public bool isOpenBoostPanel;
    public bool isCloseBoostPanel;
    private float timeScaling;
    public GameObject arrow;
    private float startPosition;
    private float randomTime;

    // Use this for initialization
    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        if (StartScene.currentDevice != "iphone")
        {
            arrow.transform.localPosition = new Vector2(arrow.transform.localPosition.x, -382);
        }

        randomTime = 2f;
        // startPosition is read after the device adjustment, so the arrow swings from its final
        // rest height.
        startPosition = arrow.transform.localPosition.y;
  
        openBoostLabel.text = Words.GetWords("addBoost");
        infoLabel.text = Words.GetWords("Congrsts");

        StartCoroutine(MoveIenumeratorDown());
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void OpenBoostPanel()
    {
        isOpenBoostPanel = true;
        SwitchPanel.Instance.btn1.SetActive(true);
        // This saved value is what CloseBoostPanel restores, so Open must run first; otherwise
        // Close restores the field's default of 0.
        timeScaling = Navigation.timeScaling;
        Navigation.timeScaling = 0;
        panel.SetActive(true);
    }

    public void CloseBoostPanel()
    {
        isOpenBoostPanel = false;
        isCloseBoostPanel = true;
        Navigation.timeScaling = timeScaling;
        PlayerPrefs.SetInt("BoostPanel", 1);
        panel.SetActive(false);
    }


    IEnumerator MoveIenumeratorDown()
    {
        // The tweens are attached to gameObject, but Move repositions only the arrow, between
        // startPosition and 100 below it.
        LeanTween.value(gameObject, Move, startPosition, startPosition - 100, randomTime).setEase(LeanTweenType.easeInOutSine);
        LeanTween.value(gameObject, Move, startPosition - 100, startPosition, randomTime).setDelay(randomTime).setEase(LeanTweenType.easeInOutSine);

        yield return new WaitForSeconds(randomTime * 2);
        StartCoroutine(MoveIenumeratorDown());
    }

    void Move(float _val)
    {
        arrow.transform.localPosition = new Vector2(arrow.transform.localPosition.x, _val);
    }

}
