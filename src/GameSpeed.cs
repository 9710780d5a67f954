/*
 * Toggles global time between normal and double speed on each Speed call and updates the label to
 * match.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSpeed : MonoBehaviour {

	
	public bool doubleSpeed;
	public Text TextField;

    public void Speed(){
		if (!doubleSpeed) {
			Time.timeScale = 2;
			doubleSpeed = true;
			TextField.text="2X";
		} else {
			Time.timeScale = 1;
			doubleSpeed = false;
			TextField.text = "1X";
		}
	}
}
