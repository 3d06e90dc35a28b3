/*
 * Runs a four-step in-game tutorial as overlays on the level. Start places the arrows for the
 * device, clears the static step flags, fills the labels with localized text and starts an endless
 * arrow bobbing loop, then opens step one unless the saved "isTutOver" value is nonzero. Other
 * code sets the static done flags as the player acts. Update turns those flags, together with
 * GameVars.EnemyCount, into the next step's Open call, and shownStep keeps each step from opening
 * twice. The Open, Reopen and Close methods toggle the step objects and the public static
 * isOpenTutorialAllWindow flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialInGame : MonoBehaviour
{
	public UILabel tutorMain;
	public UILabel tutorMain1;
	public UILabel tutorMain2;
	public UILabel tutorMain3;
	public UILabel tutor2Label;
	public UILabel tapToStartLabel;
	/// <summary>
	/// Seconds for each half of an arrow bob. Start sets it to 2, so one down-and-up cycle takes 4
	/// seconds.
	/// </summary>
	private float randomTime;
	/// <summary>
	/// Resting y of the first arrow. Start records it after the device offsets, so the bob swings
	/// around the placed position.
	/// </summary>
	private float startPosition;
	private float startPositionArrowSecondStep;
	public GameObject arrow;
	public GameObject arrowSecondStep;
	public static bool isOpenTutorialAllWindow;
	public GameObject firstStep;
	public static bool isFirstStepDone;
	public GameObject secondStep;
	public static bool isSecondStepDone;
	public static bool isOpenSecondTutorial;
	public GameObject thirdStep;
	public static bool isThirdStepDone;
	public static bool isOpenThirdTutorial;
	public UILabel tutorThirdLabel;
	public UILabel tutorThirdMainLabel;
	public UILabel tapYourUnitLabel;
	public GameObject arrowThirdStep;
	public GameObject windowThirdStep;
	public GameObject fourStep;
	public GameObject arrowFourStep;
	public UILabel tutorFourLabel;
	public static bool isFourStepDone;
	public static bool isOpenFourTutorial;
	public static bool isFourStepWaveSent;
	public GameObject playBtnMain;
	public GameObject playBtnTMP;
	/// <summary>
	/// Which step Update last advanced to. It begins at 1 because Start opens step one, and each
	/// branch in Update raises it so that a flag which stays true cannot reopen its step.
	/// </summary>
	private int shownStep = 1;

	// Use this for initialization
	void Start () {
		// Only arrowSecondStep keeps the same y (-330) on both branches. The others move: the
		// first arrow, for example, rests at -700 on "iphone" and at -500 elsewhere.
		if (StartScene.currentDevice == "iphone") {
			arrow.transform.localPosition = new Vector2(arrow.transform.localPosition.x, -700);
			arrowFourStep.transform.localPosition = new Vector2(-369, -770);
			arrowThirdStep.transform.localPosition = new Vector2(arrowThirdStep.transform.localPosition.x, 16);
			arrowSecondStep.transform.localPosition = new Vector2(arrowSecondStep.transform.localPosition.x, -330);
			playBtnTMP.transform.localPosition = new Vector2(playBtnTMP.transform.localPosition.x, -655);
		} else {
			arrow.transform.localPosition = new Vector2(arrow.transform.localPosition.x, -500);
			arrowFourStep.transform.localPosition = new Vector2(-369, -568);
			arrowThirdStep.transform.localPosition = new Vector2(arrowThirdStep.transform.localPosition.x, 216);
			arrowSecondStep.transform.localPosition = new Vector2(arrowSecondStep.transform.localPosition.x, -330);
			playBtnTMP.transform.localPosition = new Vector2(playBtnTMP.transform.localPosition.x, -662);
		}

		// Static fields keep their values beyond this component's life, so without this reset a
		// replayed level would start with the previous run's flags.
		isOpenTutorialAllWindow = false;
		isFirstStepDone = false;
		isFourStepWaveSent = false;
		isSecondStepDone = false;
		isThirdStepDone = false;
		isOpenSecondTutorial = false;
		isOpenThirdTutorial = false;
		isFourStepDone = false;
		isOpenFourTutorial = false;
		tutorMain.text = tutorThirdMainLabel.text = tutorMain1.text = tutorMain2.text = tutorMain3.text = Words.GetWords("edu");
		tapToStartLabel.text = Words.GetWords("tapToStart");
		tutor2Label.text = Words.GetWords("tutor2");
		tutorThirdLabel.text = Words.GetWords("tutor4");
		tapYourUnitLabel.text = Words.GetWords("tutor4_1");



		randomTime = 2;
		// These reads must follow the device placement above. Read earlier, the bob would centre
		// on the arrows' prior y instead of the device position.
		startPositionArrowSecondStep = arrowSecondStep.transform.localPosition.y;
		startPosition = arrow.transform.localPosition.y;
		StartCoroutine(MoveIenumeratorDown());
		// PlayerPrefs.GetInt returns 0 for a missing key, so a first run with nothing saved also
		// shows step one.
		if (PlayerPrefs.GetInt("isTutOver") == 0)
			OpenFirstStepTutorial();
	}
	
	// Update is called once per frame
	void Update () {
		// The steps follow the play: step 2 once the first tower stands, step 3 when the first wave is
		// cleared, step 3 hidden once it is done, and step 4 when the second wave is cleared.
		if (PlayerPrefs.GetInt("isTutOver") != 0)
			return;
		if (shownStep == 1 && isFirstStepDone) {
			shownStep = 2;
			OpenSecondStepTutorial();
		} else if (shownStep == 2 && isSecondStepDone && GameVars.EnemyCount == 0) {
			shownStep = 3;
			OpenThirdStepTutorial();
		} else if (shownStep == 3 && isThirdStepDone) {
			shownStep = 4;
			CloseThirdStepTutorial();
		} else if (shownStep == 4 && isFourStepWaveSent && GameVars.EnemyCount == 0) {
			shownStep = 5;
			OpenFourStepTutorial();
		}
	}

	/// <summary>
	/// For both arrows, each pass queues a tween down by 80 units and a tween back that is delayed
	/// until the first ends. It then waits for both to finish and starts itself again. With the
	/// first arrow at -500, it swings from -500 to -580 and back over 4 seconds, repeating while
	/// the component runs its coroutines.
	/// </summary>
	IEnumerator  MoveIenumeratorDown()
	{
		LeanTween.value(gameObject, Move,startPosition,startPosition-80,randomTime).setEase(LeanTweenType.easeInOutSine);
		LeanTween.value(gameObject, Move, startPosition-80,startPosition, randomTime).setDelay(randomTime).setEase(LeanTweenType.easeInOutSine);

		LeanTween.value(gameObject, MoveArrowSecondStep,startPositionArrowSecondStep,startPositionArrowSecondStep-80,randomTime).setEase(LeanTweenType.easeInOutSine);
		LeanTween.value(gameObject, MoveArrowSecondStep, startPositionArrowSecondStep-80,startPositionArrowSecondStep, randomTime).setDelay(randomTime).setEase(LeanTweenType.easeInOutSine);

		yield return new WaitForSeconds(randomTime*2);
		StartCoroutine(MoveIenumeratorDown ());
	}

	/// <summary>
	/// LeanTween callback that takes the tweened value as the new y and keeps x.
	/// </summary>
	void Move(float _val)
	{
		arrow.transform.localPosition = new Vector2(arrow.transform.localPosition.x, _val);
	}

	void MoveArrowSecondStep(float _val)
	{
		arrowSecondStep.transform.localPosition = new Vector2(arrowSecondStep.transform.localPosition.x, _val);
	}



	public void OpenFirstStepTutorial()
	{
		isOpenTutorialAllWindow = true;
		print ("CloseFirstStepTutorial");
		firstStep.SetActive (true);
	}

	public void CloseFirstStepTutorial()
	{
		isOpenTutorialAllWindow = false;
		print ("CloseFirstStepTutorial");
		firstStep.SetActive (false);
	}

	public void ReopenFirstStepTutorial()
	{
		isOpenTutorialAllWindow = true;
		print ("ReopenFirstStepTutorial");
		firstStep.SetActive (true);
	}

	public void OpenSecondStepTutorial()
	{
		isOpenTutorialAllWindow = true;
		print ("OpenSecondStepTutorial");
		isOpenSecondTutorial = true;
		// While step two is open, playBtnTMP is shown in place of playBtnMain.
		// CloseSecondStepTutorial swaps them back.
		playBtnMain.SetActive (false);
		playBtnTMP.SetActive (true);
		secondStep.SetActive (true);
	}

	public void CloseSecondStepTutorial()
	{
		isOpenTutorialAllWindow = false;
		print ("CloseSecondStepTutorial");
		isOpenSecondTutorial = false;
		playBtnMain.SetActive (true);
		playBtnTMP.SetActive (false);
		secondStep.SetActive (false);
	}

	public void OpenThirdStepTutorial()
	{
		isOpenTutorialAllWindow = true;
		print ("OpenSecondStepTutorial");
		isOpenThirdTutorial = true;
		thirdStep.SetActive (true);
	}

	/// <summary>
	/// Hides only the third step's panel and shows its pointer arrow, keeping
	/// isOpenTutorialAllWindow true.
	/// </summary>
	public void CloseThirdStepTutorialWindow()
	{
		isOpenTutorialAllWindow = true;
		print ("CloseThirdStepTutorialWindow");
		windowThirdStep.SetActive (false);
		arrowThirdStep.SetActive (true);
	}

	/// <summary>
	/// Update calls this once the third step is done. It hides the panel, the arrow and the step
	/// container together.
	/// </summary>
	public void CloseThirdStepTutorial()
	{
		print ("CloseThirdStepTutorialWindow");
		windowThirdStep.SetActive (false);
		arrowThirdStep.SetActive (false);
		thirdStep.SetActive (false);
	}

	public void OpenFourStepTutorial()
	{
		isOpenTutorialAllWindow = true;
		isOpenFourTutorial = true;
		// The step-four text is set only here, so ReopenFourStepTutorial shows whatever this call
		// wrote.
		tutorFourLabel.text = Words.GetWords("tutor5");
		fourStep.SetActive (true);
	}

	public void ReopenFourStepTutorial()
	{
		isOpenTutorialAllWindow = true;
		isOpenFourTutorial = true;
		print ("ReopenFourStepTutorial");
		fourStep.SetActive (true);
	}

	public void CloseFourStepTutorial()
	{
		print ("CloseFourStepTutorial");
		isOpenFourTutorial = false;
		isOpenTutorialAllWindow = false;
		fourStep.SetActive (false);
	}
}
