using UnityEngine;

public class GameWinTotalMoney : MonoBehaviour {

	public UILabel tm;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// This is refreshed every frame, so it shows changes to the static total straight away.
		tm.text = "$" + Money.TotalMoney.ToString ();
	}
}
