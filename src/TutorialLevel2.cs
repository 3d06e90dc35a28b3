/*
 * Fills the tutorial window's title and description from Words. The window opens only until it has
 * been shown once, which is recorded as PlayerPrefs tutorLevel2 = 1.
 */
using UnityEngine;

public class TutorialLevel2 : MonoBehaviour {
	
	public UILabel tutLabel;
	public UILabel tutDiscriptionLabel;
	
	public GameObject tutWindow;

	// Use this for initialization
	void Start () {
		tutLabel.text = Words.GetWords("edu");
		tutDiscriptionLabel.text = Words.GetWords("tutor6");
		
		if(PlayerPrefs.GetInt("tutorLevel2") != 1)
			OpenTtorialLevel2();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OpenTtorialLevel2()
	{
		tutWindow.SetActive(true);
		// The flag is saved as the window opens, so closing it later does not affect whether it is
		// shown again.
		PlayerPrefs.SetInt("tutorLevel2",1);
	}
	
	public void CloseTtorialLevel2()
	{
		tutWindow.SetActive(false);
	}
}
