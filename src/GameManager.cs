/*
 * Runs one timed level. Start resets MainController's shared flags and starts a 3-2-1-START
 * countdown coroutine, which enables the game controllers and then lets Update run the timer.
 * Update adds frame time to elapsedTime and shows it through FormatTime until
 * MainController.LevelCompleted turns true. It then picks a medal by comparing elapsedTime with
 * the gold, silver and bronze thresholds, writes stars and medals through the level profile and
 * player prefs, and adds earned money. OnGUI hides each medal texture as its threshold passes,
 * while state shared with other scripts lives in MainController's statics and this class's static
 * GameObjects.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
	
	//Time Configuration
	float startTime;
	public float elapsedTime;
	int elapsedSeconds;
	string StageTime;
	public int levelNum;
	
	public UILabel textMIN;
	public UILabel textSEC;
	public UILabel textMIL;
	public UITexture[] Medals;
	public int GoldTime;
	public int SilverTime = 3;
	public int BronzeTime = 6;
	bool levelEnd = false;
	public string LevelName = string.Empty;
	bool gamestart = false;
	
	string medal;
	
	public static GameObject hp;
	public bool hpyn;
	/// <summary>
	/// Static, so it lasts across scene loads: the help panel opens only on the first load of scene
	/// 5 during the process's lifetime.
	/// </summary>
	static bool Helpoccur = true;
	

	void Start(){
	

			gamecontrollers = GameObject.Find ("UI Root/GameController");

		
		
		hp = GameObject.Find("UI Root/Help");

		tmAdd = false;

		// Scene 5 starts frozen. If the help panel shows, hpyn keeps timeScale at 0 below;
		// otherwise it goes back to 1. WaitForSeconds in getReady uses scaled time, so the
		// countdown holds while timeScale is 0.
		if(Application.loadedLevel == 5)
		{Time.timeScale = 0;
			if(Helpoccur){
				hp.SetActive(true);
				hpyn = true;
				Helpoccur = false;
				gamecontrollers.SetActive(false);
			}else{
				hp.SetActive(false);
			}
		}
		// Controls stay hidden during the countdown; getReady turns them back on at START.
		gamecontrollers.SetActive(false);
		MainController.LevelCompleted = false;
		MainController.LevelPage = false;
		MainController.currentLevel = levelNum;
		MainController.levelWon = false;
		MainController.playGame = false;
		MainController.levelFailed = false;
		StartCoroutine(getReady());
		if(!hpyn)
		Time.timeScale = 1.0f;
		AudioListener.volume = 1;

		// Only scenes 5 through 15 look up and hide the pause popup; elsewhere the static
		// pausepopup keeps whatever it held before.
		if(Application.loadedLevel > 4 && Application.loadedLevel < 16){
		pausepopup = GameObject.Find("UI Root/PausePopUpMenu");
		pausepopup.SetActive(false);
		}
	}


	static public GameObject gamecontrollers;
	static public GameObject pausepopup;
	public UITexture[] startNums;

	/// <summary>
	/// All four countdown images start hidden; getReady shows index 2 for three, 1 for two, 0 for
	/// one and 3 for START.
	/// </summary>
	void Awake () {
		startNums[0].enabled = false;
		startNums[1].enabled = false;
		startNums[2].enabled = false;
		startNums[3].enabled = false;
	}

	//to check the pause or not
	static public bool gamectrlcheck = false;

	string countText = "3";
	float gameTime = 3.5f;

	/// <summary>
	/// Timeline in scaled seconds: 3 at 0.1, 2 at 1.6, 1 at 3.1, START at 4.8 with controls and
	/// gamectrlcheck enabled, and gamestart at 5.8, which starts the timer in Update.
	/// </summary>
	IEnumerator getReady(){
		gamectrlcheck = false;
		yield return new WaitForSeconds(.1f);
		MainController.playGame = true;
		countText = "3";
		startNums [0].enabled = false;  
		startNums [1].enabled = false;
		startNums [2].enabled = true;
		startNums [3].enabled = false;
		GameObject.FindGameObjectWithTag ("Dhunki").GetComponent<Sound> ().Play_OtherSounds (1);
		GameObject.Find ("UI Root/InGameUI/3").GetComponent<TweenScale>().enabled = true;
		yield return new WaitForSeconds (1.5f);
		countText = "2";
		startNums [0].enabled = false;
		startNums [1].enabled = true;
		startNums [2].enabled = false;
		startNums [3].enabled = false;
		GameObject.FindGameObjectWithTag ("Dhunki").GetComponent<Sound> ().Play_OtherSounds (1);
		GameObject.Find ("UI Root/InGameUI/2").GetComponent<TweenScale>().enabled = true;
		yield return new WaitForSeconds (1.5f);
		countText = "1";
		startNums [0].enabled = true;
		startNums [1].enabled = false;
		startNums [2].enabled = false;
		startNums [3].enabled = false;
		GameObject.FindGameObjectWithTag ("Dhunki").GetComponent<Sound> ().Play_OtherSounds (1);
		GameObject.Find ("UI Root/InGameUI/1").GetComponent<TweenScale>().enabled = true;
		yield return new WaitForSeconds (1.5f);
		yield return new WaitForSeconds (.2f);
		countText = "START";
		startNums [0].enabled = false;
		startNums [1].enabled = false;
		startNums [2].enabled = false;
		startNums [3].enabled = true;
		GameObject.FindGameObjectWithTag ("Dhunki").GetComponent<Sound> ().Play_OtherSounds (3);
		GameObject.Find ("UI Root/InGameUI/Go").GetComponent<TweenScale>().enabled = true;
		gamecontrollers.SetActive(true);
		gamectrlcheck = true;
		yield return new WaitForSeconds (1f);
		gamestart = true;
		startNums [0].enabled = false;   
		startNums [1].enabled = false;
		startNums [2].enabled = false;
		startNums [3].enabled = false;
	}

	void Update () {
		
		//For Android Back Button
		if (Application.platform == RuntimePlatform.Android)
		{

			if(Input.GetKey(KeyCode.Escape))
			{
				Application.LoadLevel (0);
			}
		}

		// gameTime counts down each frame only while the level is marked failed.
		if(MainController.levelFailed){
			gameTime -= Time.deltaTime;
			Debug.Log (" gameTime =  "+gameTime);
		}


		//For Android Back Button
		if (Application.platform == RuntimePlatform.Android)
		{
			
			if(Input.GetKey(KeyCode.Escape))
			{
				Application.LoadLevel ("menu");
				return;
			}
		}

		// levelEnd lets only one result branch run per completion. The comparisons are strict, so
		// an elapsedTime exactly equal to a threshold matches no branch. Example with thresholds
		// 30, 45 and 60: 40 seconds gives silver, and 70 gives LEVEL FAILED.
		if(MainController.LevelCompleted){
			if(elapsedTime < GoldTime && !levelEnd){
				levelEnd = true;
				medal = "GOLD MEDAL";



				MainController.LevelMedals[levelNum] = 1;



				// Gold always overwrites the saved stars, setting star_1 and clearing the others.
				MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName,"star_1",true);
				MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName,"star_2",false);
				MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName,"star_3",false);
				MainController.levelWon = true;
				tmAdd = true;
				Complete ();
				SaveLevels ();
			}
			else if(elapsedTime > GoldTime && elapsedTime < SilverTime && !levelEnd){
				levelEnd = true;
				medal = "SILVER MEDAL";



				MainController.LevelMedals[levelNum] = 2;
				MainController.LevelsTimes[levelNum] = (int)elapsedTime;


				// Silver writes stars only when no gold star is saved, so a better saved
				// result is not overwritten.
				if(!MadLevelManager.MadLevelProfile.GetLevelBoolean(MadLevelManager.MadLevel.currentLevelName,"star_1")){

					MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName,"star_2",true);
					MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName,"star_1",false);
					MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName,"star_3",false);
					// tmAdd is set only inside this check, so a silver finish on a level with a
					// saved gold star adds no money.
					tmAdd = true;
				}
				MainController.levelWon = true;
				Complete ();
				SaveLevels ();
			}
			else if(elapsedTime > SilverTime && elapsedTime < BronzeTime && !levelEnd){
				levelEnd = true;
				medal = "BRONZE MEDAL";

							

			
				MainController.LevelMedals[levelNum] = 3;
				MainController.LevelsTimes[levelNum] = (int)elapsedTime;

				// Bronze writes star_3 only when neither better star is saved.
				if(!MadLevelManager.MadLevelProfile.GetLevelBoolean(MadLevelManager.MadLevel.currentLevelName,"star_1") && !MadLevelManager.MadLevelProfile.GetLevelBoolean(MadLevelManager.MadLevel.currentLevelName,"star_2")){

					MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName,"star_3",true);
					MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName,"star_1",false);
					MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName,"star_2",false);
				}
				MainController.levelWon = true;
				tmAdd = true;
				Complete ();
				SaveLevels ();
			}
			else if(elapsedTime > BronzeTime && !levelEnd){
				// A time past BronzeTime saves medals without calling Complete or setting tmAdd,
				// so the level is not marked completed and no money is added.
				levelEnd = true;
				medal = "LEVEL FAILED";
				
                MainController.levelWon = false;
				SaveLevels ();
			}
			// This runs on every frame while LevelCompleted is true, after whichever branch ran.
			MainController.LevelsTimes[levelNum] = elapsedTime;
		}
		else if(gamestart){
			elapsedTime = elapsedTime + Time.deltaTime; 
			FormatTime(elapsedTime);
		}
		// Loads the results scene once LevelPage is also set, and counts the play in both
		// counters.
		if (MainController.LevelCompleted == true && MainController.LevelPage == true) {
			Application.LoadLevel ("LevelComplete");
			MainController.leveltimeplayed ++;
			MainController.adleveltimeplayed ++;
		
		}
		// Adds the main camera's EarnedMoney to the total. Clearing tmAdd stops the addition from
		// repeating on later frames, and the new total is saved under TotalMoney.
		if (MainController.levelWon && tmAdd == true) {
			Money.TotalMoney += GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Money> ().EarnedMoney;
			tmAdd = false;
			PreviewLabs.PlayerPrefs.SetInt ("TotalMoney", Money.TotalMoney);
			PreviewLabs.PlayerPrefs.Flush ();
		} 
	}
	bool tmAdd = false;



	/// <summary>
	/// OnGUI may run several times per frame. The active check lets each medal hide and play sound
	/// 2 only once, as elapsedTime passes its threshold.
	/// </summary>
	void OnGUI(){
		if(!MainController.LevelCompleted){
			if(elapsedTime > GoldTime && Medals[0].active){
	                Medals[0].active = false;

				GameObject.FindGameObjectWithTag ("Dhunki").GetComponent<Sound> ().Play_OtherSounds (2);
			}
	     if(elapsedTime > SilverTime && Medals[1].active){
				Medals[1].active = false;

				GameObject.FindGameObjectWithTag ("Dhunki").GetComponent<Sound> ().Play_OtherSounds (2);
			}
	     if(elapsedTime > BronzeTime && Medals[2].active){
				Medals[2].active = false;

				GameObject.FindGameObjectWithTag ("Dhunki").GetComponent<Sound> ().Play_OtherSounds (2);
			}
		}
	}

	/// <summary>
	/// Marks the current level completed in the level profile, then flushes the prefs.
	/// </summary>
	static public void Complete(){



		MadLevelManager.MadLevelProfile.SetCompleted(MadLevelManager.MadLevel.currentLevelName,true);
		PreviewLabs.PlayerPrefs.Flush();
	}

	/// <summary>
	/// Writes the whole LevelMedals array, indexed by level number, under one key.
	/// </summary>
	static public void  SaveLevels(){
		PreviewLabs.PlayerPrefs.SetIntArray("LevelMedals", MainController.LevelMedals);
		PreviewLabs.PlayerPrefs.Flush ();

	}

	/// <summary>
	/// Example: 75.5 seconds gives min 1, sec 15 and ms 50. min wraps after 60 minutes, and ms
	/// holds hundredths, not milliseconds.
	/// </summary>
	public void FormatTime(float time){
		int min = (int)((time / 60) % 60);
		int sec = (int)(time) % 60;
		int ms 	= (int)(time * 100.0f);
		ms %=100;

		textMIN.text = min.ToString ("00");
		textSEC.text = sec.ToString ("00");
		textMIL.text = ms.ToString ("00");
		
	}

}
