/*
 * Drives the level scene through the Engine class. Each test builds the scene with Level.Build,
 * starts it as a scene number, and steps frames while it checks MainController, Money,
 * MadLevelProfile, the scene's objects and the printed output. Play turns a finish time into a won
 * or failed level, so medals, stars and money follow from that time alone. Totals carry over
 * between tests, so money and play counts are compared with values read just before acting.
 */
using System;
using System.IO;
using System.Linq;
using MadLevelManager;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's classes hold static state: these run one at a time, each on
// a scene of its own.
public class LevelTests {

	/// <summary>
	/// xUnit makes a new instance for each test, so each test captures only its own printed lines:
	/// sounds, asked levels and logs.
	/// </summary>
	StringWriter output = new StringWriter ();

	/// <summary>
	/// Platform and held key are static and one test sets Android and Escape, so both are reset
	/// before every test.
	/// </summary>
	public LevelTests () {
		Console.SetOut (output);
		Application.platform = RuntimePlatform.LinuxPlayer;
		Input.held = KeyCode.None;
	}

	/// <summary>
	/// StartScene makes the objects just built the scene and sends Awake, OnEnable and Start. Scene
	/// 6 is the default because scene 5 adds help on its first start.
	/// </summary>
	static GameManager Start (int scene = 6) {
		GameManager game = Level.Build ();
		Engine.StartScene (scene);
		return game;
	}

	/// <summary>
	/// Each frame is 0.1 s times Time.timeScale.
	/// </summary>
	static void Run (int frames) {
		for (int frame = 0; frame < frames; frame++)
			Engine.Frame (.1f);
	}

	/// <summary>
	/// Whole frames only, so the clock can pass seconds by up to one frame.
	/// </summary>
	static void RunClock (GameManager game, float seconds) {
		while (game.elapsedTime < seconds)
			Engine.Frame (.1f);
	}

	// Plays a level until its clock reaches finish, then ends it, as the finish line does.
	static GameManager Play (string level, float finish) {
		// Stars and the completed flag are later looked up under this name.
		MadLevel.currentLevelName = level;
		GameManager game = Start ();
		RunClock (game, finish);
		// The level reacts to the flag on the next frame.
		MainController.LevelCompleted = true;
		Engine.Frame (.1f);
		return game;
	}

	/// <summary>
	/// The text ends with a newline, so the last element is empty.
	/// </summary>
	string[] Printed () {
		return output.ToString ().Split (Environment.NewLine);
	}

	[Fact]
	public void TheCountdownShows321StartThenTheClockRuns () {
		// Set beforehand to show that starting a level clears them.
		MainController.LevelCompleted = MainController.levelWon = true;
		GameManager game = Start ();
		Assert.DoesNotContain (game.startNums, number => number.enabled);
		Assert.False (GameManager.gamecontrollers.activeSelf || GameManager.pausepopup.activeSelf);
		Assert.False (MainController.LevelCompleted || MainController.levelWon);
		Assert.Equal (game.levelNum, MainController.currentLevel);
		// Counts add up: after 0.5 s index 2 is lit, at 2.0 s index 1, at 3.5 s index 0, and at
		// 5.2 s index 3 with the controllers shown.
		foreach (var (frames, shown) in new[] { (5, 2), (15, 1), (15, 0), (17, 3) }) {
			Run (frames);
			Assert.Equal (new[] { shown }, Enumerable.Range (0, 4).Where (index => game.startNums [index].enabled));
			Assert.Equal (shown == 3, GameManager.gamecontrollers.activeSelf);
		}
		// At 5.7 s the clock is still held; by 6.0 s it runs.
		Run (5);
		Assert.Equal (0, game.elapsedTime);
		Run (3);
		Assert.True (game.elapsedTime > 0);
		Assert.DoesNotContain (game.startNums, number => number.enabled);
	}

	[Fact]
	public void SceneFiveShowsHelpAndHoldsTimeOnlyTheFirstTime () {
		// The second start of scene 5 has no help and runs the countdown: index 1 is lit at 2.0 s.
		GameManager game = Start (5);
		Run (20);
		Assert.NotNull (GameObject.Find ("UI Root/Help"));
		Assert.DoesNotContain (game.startNums, number => number.enabled);
		game = Start (5);
		Run (20);
		Assert.Null (GameObject.Find ("UI Root/Help"));
		Assert.True (game.startNums [1].enabled);
	}

	[Fact]
	public void TheClockLabelsShowMinutesSecondsAndHundredths () {
		GameManager game = Start ();
		RunClock (game, 61.5f);
		Assert.Equal ("01:01", game.textMIN.text + ":" + game.textSEC.text);
		// 75.437 s gives 1 min, 15 s and 43 hundredths.
		game.FormatTime (75.437f);
		Assert.Equal ("01:15:43", game.textMIN.text + ":" + game.textSEC.text + ":" + game.textMIL.text);
	}

	[Fact]
	public void EachMedalGoesOnceItsTimeHasPassed () {
		// By 2.5 s one medal is gone with one sound; by 6.5 s all three, with three sounds.
		GameManager game = Start ();
		RunClock (game, 2.5f);
		Assert.Equal (new[] { false, true, true }, game.Medals.Select (medal => medal.active));
		Assert.Equal (1, Printed ().Count (line => line == "Sound medal lost"));
		RunClock (game, 6.5f);
		Assert.DoesNotContain (game.Medals, medal => medal.active);
		Assert.Equal (3, Printed ().Count (line => line == "Sound medal lost"));
	}

	[Fact]
	public void TheTimePlayedGivesTheMedalAndTheStars () {
		// Finishing at 1, 2.5 or 4 s gives medals 1, 2 or 3 and only the matching star. 6.5 s is a
		// loss.
		foreach (var (finish, medal) in new[] { (1f, 1), (2.5f, 2), (4f, 3) }) {
			GameManager game = Play ("medal " + medal, finish);
			Assert.True (MainController.levelWon);
			Assert.Equal (medal, MainController.LevelMedals [game.levelNum]);
			Assert.Equal (new[] { medal == 1, medal == 2, medal == 3 }, new[] { "star_1", "star_2", "star_3" }.Select (star => MadLevelProfile.GetLevelBoolean ("medal " + medal, star)));
			Assert.True (MadLevelProfile.GetLevelBoolean ("medal " + medal, "completed"));
			Assert.Contains ("LevelMedals=" + string.Join (",", MainController.LevelMedals), File.ReadAllLines ("PlayerPrefs.txt"));
		}
		Play ("failed", 6.5f);
		Assert.False (MainController.levelWon);
		Assert.False (MadLevelProfile.GetLevelBoolean ("failed", "completed"));
	}

	[Fact]
	public void ASavedBetterStarIsNotOverwritten () {
		// Each level is replayed with a different time. A slower replay keeps the faster star; a
		// faster replay after bronze sets star_2, clears star_3 and adds 100.
		Play ("gold first", 1f);
		Play ("gold first", 2.5f);
		Play ("silver first", 2.5f);
		Play ("silver first", 4f);
		Play ("bronze first", 4f);
		int total = Money.TotalMoney;
		Play ("bronze first", 2.5f);
		Assert.Equal (total + 100, Money.TotalMoney);
		Assert.True (MadLevelProfile.GetLevelBoolean ("bronze first", "star_2") && !MadLevelProfile.GetLevelBoolean ("bronze first", "star_3"));
		Assert.True (MadLevelProfile.GetLevelBoolean ("gold first", "star_1"));
		Assert.True (MadLevelProfile.GetLevelBoolean ("silver first", "star_2"));
		Assert.False (MadLevelProfile.GetLevelBoolean ("gold first", "star_2") || MadLevelProfile.GetLevelBoolean ("silver first", "star_3"));
	}

	[Fact]
	public void AWinAddsTheEarnedMoneyOnceAndSavesIt () {
		int total = Money.TotalMoney;
		Play ("money", 1f);
		// Extra frames after the win must not add the money again.
		Run (5);
		Assert.Equal (total + GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Money> ().EarnedMoney, Money.TotalMoney);
		Assert.Contains ("TotalMoney=" + Money.TotalMoney, File.ReadAllLines ("PlayerPrefs.txt"));
		total = Money.TotalMoney;
		Play ("money failed", 6.5f);
		Assert.Equal (total, Money.TotalMoney);
	}

	[Fact]
	public void TheResultPageLoadsTheResultSceneAndCountsThePlay () {
		int played = MainController.leveltimeplayed, adPlayed = MainController.adleveltimeplayed;
		// After the win nothing is loaded until LevelPage is raised.
		Play ("result", 1f);
		Run (1);
		Assert.Null (Application.levelAsked);
		MainController.LevelPage = true;
		Run (2);
		Assert.Equal ("LevelComplete", Application.levelAsked);
		Assert.Equal ((played + 1, adPlayed + 1), (MainController.leveltimeplayed, MainController.adleveltimeplayed));
	}

	[Fact]
	public void TheBackButtonGoesToTheMenuOnAndroidOnly () {
		// Escape is held on Linux first, then on Android.
		Start ();
		Input.held = KeyCode.Escape;
		Run (1);
		Assert.Null (Application.levelAsked);
		Application.platform = RuntimePlatform.Android;
		Run (1);
		Assert.Equal ("menu", Application.levelAsked);
	}

	[Fact]
	public void AFailedLevelCountsItsGameTimeDown () {
		Start ();
		MainController.levelFailed = true;
		Run (2);
		// The 13 characters skipped are the log's prefix. Rounding absorbs float error: the time
		// drops 0.1 s per frame.
		float[] logged = Printed ().Where (line => line.StartsWith (" gameTime =  ")).Select (line => float.Parse (line.Substring (13))).ToArray ();
		Assert.Equal (new[] { 3.4, 3.3 }, logged.Select (value => Math.Round (value, 3)));
	}

	[Fact]
	public void TheStageClockCountsFromTimerStart () {
		Start ();
		GameObject hud = GameObject.Find ("HUD");
		GameTimer timer = hud.GetComponent<GameTimer> ();
		// Before TimerStart the label shows Time.time.
		Run (1);
		Assert.Equal (Time.time.ToString (), timer.guitext.text);
		hud.SendMessage ("TimerStart");
		// 62.255 s is 1 min, 2 s and 25 hundredths.
		Engine.Frame (62.255f);
		Assert.Equal (62.255f, float.Parse (timer.guitext.text), .01f);
		Assert.Equal ("01:02:25", timer.guitexts.text);
	}

	[Fact]
	public void TheTotalMoneyLabelFollowsTheTotal () {
		UILabel total = Level.BuildResult ();
		// The result scene is number 16; the label follows the total on every frame.
		Engine.StartScene (16);
		Run (1);
		Assert.Equal ("$" + Money.TotalMoney, total.text);
		Money.TotalMoney += 5;
		Run (1);
		Assert.Equal ("$" + Money.TotalMoney, total.text);
	}

	[Fact]
	public void TheButtonShowsOneStateAtATime () {
		Start ();
		ButtonSwitch button = GameObject.Find ("Button").GetComponent<ButtonSwitch> ();
		// Exactly one of the up and down objects is active after each press or release.
		Assert.Equal ((true, false), (button.buttonUp.activeSelf, button.buttonDown.activeSelf));
		button.OnDown ();
		Assert.Equal ((false, true), (button.buttonUp.activeSelf, button.buttonDown.activeSelf));
		button.OnUp ();
		Assert.Equal ((true, false), (button.buttonUp.activeSelf, button.buttonDown.activeSelf));
	}
}
