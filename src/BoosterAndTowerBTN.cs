/*
 * Sets every tower or booster button's icon, and for tower buttons often its collider, on each
 * frame. While PlayerPrefs isTutOver is 0, only tower buttons change. Tower 1 is the only one
 * enabled until the tutorial's first step is done, then only tower 2 while the fourth tutorial is
 * open, and none otherwise. After the tutorial, tower buttons unlock by passLevel and dim when
 * money is short. Bomb and freeze buttons light only while their stock is above zero.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class BoosterAndTowerBTN : MonoBehaviour {
	public Sprite activeSprite;
	public Sprite noActiveSprite;
	private GameObject sprite;
	private int tmpTowerType;
	public string type;

	void Start () {
		if (tag == "towerbutton") {
			// The tower number is the first digit in the object name, so a name holding 3 gives 3;
			// a name with no digit makes int.Parse fail.
			tmpTowerType = int.Parse (Regex.Match (gameObject.name, @"\d").Value);
			sprite = transform.FindChild ("weaponIcon").gameObject;
		}
		else {
			sprite = transform.FindChild ("icon").gameObject;
		}
	}

	void Update () {	
		if (PlayerPrefs.GetInt ("isTutOver") == 0) {
			if (tag == "towerbutton") {
				if (!TutorialInGame.isFirstStepDone) {
					if (tmpTowerType > 1) {
						sprite.GetComponent<UI2DSprite>().sprite2D = noActiveSprite;
						GetComponent<BoxCollider> ().enabled = false;
					} else {
						GetComponent<BoxCollider> ().enabled = true;
						sprite.GetComponent<UI2DSprite>().sprite2D = activeSprite;
					}
				} else if (TutorialInGame.isOpenFourTutorial) {
					if (tmpTowerType != 2) {
						sprite.GetComponent<UI2DSprite>().sprite2D = noActiveSprite;
						GetComponent<BoxCollider> ().enabled = false;
					} else {
						GetComponent<BoxCollider> ().enabled = true;
						sprite.GetComponent<UI2DSprite>().sprite2D = activeSprite;
					}
				} else {
					sprite.GetComponent<UI2DSprite>().sprite2D = noActiveSprite;
					GetComponent<BoxCollider> ().enabled = false;
				}
			}
		} else {
			CheckBTNOnOtherLevel ();
		}
	}

	private void CheckBTNOnOtherLevel() {
		if (tag == "towerbutton") {
			// Tower N needs passLevel of at least N + 1; passLevel 3 leaves towers 1 and 2
			// eligible and disables 3 and up.
			if (tmpTowerType > PlayerPrefs.GetInt ("passLevel") - 1) {
				sprite.GetComponent<UI2DSprite> ().sprite2D = noActiveSprite;
				GetComponent<BoxCollider> ().enabled = false;
			}
			else if (AddPrefs.GetMoney() < GameVars.ArrayOfTowers[tmpTowerType - 1].GetComponent<TurretAI> ().TowerPrice) {
				sprite.GetComponent<UI2DSprite> ().sprite2D = noActiveSprite;
			}
			else {
				sprite.GetComponent<UI2DSprite> ().sprite2D = activeSprite;
			}
		}
		else if (type == "bomb") {
			if (AddPrefs.GetBomb () > 0) {
				sprite.GetComponent<UI2DSprite> ().sprite2D = activeSprite;
			}
			else {
				sprite.GetComponent<UI2DSprite> ().sprite2D = noActiveSprite;
			}
		}
		else if (type == "freeze") {
			if (AddPrefs.GetFreeze () > 0) {
				sprite.GetComponent<UI2DSprite> ().sprite2D = activeSprite;
			}
			else {
				sprite.GetComponent<UI2DSprite> ().sprite2D = noActiveSprite;
			}
		}
	}
}
