/*
 * Shows the first-level tutorial until the PlayerPrefs key isTutOver becomes nonzero. The iPhone
 * and iPad object sets are handled the same way. The tutorial window opens and the first level's
 * sprites are given higher draw depths. A guide arrow then bobs up and down without end, driven by
 * LeanTween and a coroutine that restarts itself.
 */
using UnityEngine;
using System.Collections;


public class Tutorial : MonoBehaviour {
	
	private float randomTime;
	private float startPosition;
	
	
	public GameObject firstLeveliconBTN;
	public GameObject firstLevellevelNumImage;
	public GameObject firstLevelstar1;
	public GameObject firstLevelstar2;
	public GameObject firstLevelstar3;
	public GameObject firstLevelshadow;
	public GameObject TutWindow;
	public GameObject arrow;
	
	public GameObject firstLeveliconBTNIpad;
	public GameObject firstLevellevelNumImageIpad;
	public GameObject firstLevelstar1Ipad;
	public GameObject firstLevelstar2Ipad;
	public GameObject firstLevelstar3Ipad;
	public GameObject firstLevelshadowIpad;
	public GameObject TutWindowIpad;
	public GameObject arrowIpad;
	
	// Use this for initialization
	void Start () {
		// Each half of the bob, down or up, lasts this long, so one full cycle takes 4 seconds.
		randomTime = 2.0f;
		
		if(PlayerPrefs.GetInt("isTutOver") == 0)
		{	
			if(StartScene.currentDevice == "iphone")
			{
				// The arrow is lifted 150 units before the tween. The downward move then ends at
				// its placed height: with a placed y of 0, startPosition is 150 and it bobs
				// between 150 and 0.
				arrow.transform.localPosition = new Vector2(arrow.transform.localPosition.x, arrow.transform.localPosition.y + 150);
				startPosition = arrow.transform.localPosition.y;
				
				ShowFirstLevel();
				StartCoroutine(MoveIenumeratorDown());
			
			}
			else
			{
				// The iPad arrow is not lifted, so it bobs between its placed height and 150 units
				// below it.
				startPosition = arrowIpad.transform.localPosition.y;
				
				ShowFirstLevelIpad();
				StartCoroutine(MoveIenumeratorDown());
			}
		}
	}
	
	private void ShowFirstLevel()
	{
		TutWindow.SetActive(true);
		
		// The new depths stack the sprites as icon 10, shadow 11, then level number and stars 12.
		firstLeveliconBTN.GetComponent<UI2DSprite>().depth = 10;
        firstLevellevelNumImage.GetComponent<UI2DSprite>().depth = 12;
        firstLevelstar1.GetComponent<UI2DSprite>().depth = 12;
        firstLevelstar2.GetComponent<UI2DSprite>().depth = 12;
        firstLevelstar3.GetComponent<UI2DSprite>().depth = 12;
        firstLevelshadow.GetComponent<UI2DSprite>().depth = 11;
	}
	
	private void ShowFirstLevelIpad()
	{
		TutWindowIpad.SetActive(true);
		
		firstLeveliconBTNIpad.GetComponent<UI2DSprite>().depth = 10;
        firstLevellevelNumImageIpad.GetComponent<UI2DSprite>().depth = 12;
        firstLevelstar1Ipad.GetComponent<UI2DSprite>().depth = 12;
        firstLevelstar2Ipad.GetComponent<UI2DSprite>().depth = 12;
        firstLevelstar3Ipad.GetComponent<UI2DSprite>().depth = 12;
        firstLevelshadowIpad.GetComponent<UI2DSprite>().depth = 11;
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	private IEnumerator MoveIenumeratorDown() {
		// The second tween is delayed by randomTime, so it begins as the first one ends. Together
		// they form one down-and-up cycle.
		LeanTween.value(this.gameObject, Move, startPosition, startPosition - 150,randomTime).setEase(LeanTweenType.easeInOutSine);	
		LeanTween.value(this.gameObject, Move, startPosition - 150, startPosition,randomTime).setDelay(randomTime).setEase(LeanTweenType.easeInOutSine);	
		// After both tweens finish, a fresh coroutine starts the next cycle, so the bobbing never
		// stops.
		yield return new WaitForSeconds(randomTime * 2);
		StartCoroutine(MoveIenumeratorDown());
	}
	
	private void Move(float _val)
    {
		// Both arrows are moved whichever device branch ran, so both fields must be assigned.
		arrow.transform.localPosition = new Vector2(arrow.transform.localPosition.x,_val);
		arrowIpad.transform.localPosition = new Vector2(arrowIpad.transform.localPosition.x,_val);
    }
	
}
