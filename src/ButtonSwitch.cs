/*
 * Toggles between showing buttonUp or buttonDown, and returns to buttonUp whenever the component
 * is enabled.
 */
using UnityEngine;

public class ButtonSwitch : MonoBehaviour {

	public GameObject buttonUp;
	public GameObject buttonDown;

	// Use this for initialization
	void OnEnable () {
		OnUp ();
	}
	
	public void OnUp () {
		buttonUp.SetActive (true);
		buttonDown.SetActive (false);
	}
	
	public void OnDown () {
		buttonUp.SetActive (false);
		buttonDown.SetActive (true);
	}
}
