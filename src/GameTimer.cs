/*
 * Shows the time since TimerStart was called, or since the game began before that, in two GUIText
 * labels each frame: raw seconds in guitext, and minutes, seconds and hundredths in guitexts.
 */
using UnityEngine;

public class GameTimer : MonoBehaviour {


	float startTime;
	float elapsedTime;
	string StageTime;

	public GUIText guitext;
	public GUIText guitexts;

	void Start(){
		startTime = 0; 
	}

	void TimerStart(){
		startTime = Time.time;

	}
	
	void Update () {
	  	// The time since TimerStart, or since the game started while startTime is 0.
	  	elapsedTime = Time.time - startTime; 
		StageTime = FormatTime (elapsedTime);



		guitext.text = elapsedTime.ToString ();

		guitexts.text = StageTime;

	}

	 string  FormatTime(float time){
		int min = (int)((time / 60) % 60);
		int sec = (int)(time) % 60;
		int ms 	= (int)(time * 100.0f);
		ms %=100;
		return min.ToString("00") +":"+sec.ToString ("00")+":"+ ms.ToString ("00");
	}
}
