// Does the engine's part for one level: builds the level scene as the scene file would hold it,
// starts it through the engine stand-in and runs its frames, then shows the result scene.
// dotnet run --project example -- SCENE FINISH   (defaults: scene 6, a finish at 2.5 s of the level clock)
using System;
using System.Globalization;
using System.Linq;
using MadLevelManager;
using UnityEngine;

public static class Level {

	public static void Main (string[] args) {
		// Arguments are read positionally, and the finish time is parsed with the invariant
		// culture, so "2.5" parses the same under any locale.
		int scene = args.Length > 0 ? int.Parse (args [0]) : 6;
		float finish = args.Length > 1 ? float.Parse (args [1], CultureInfo.InvariantCulture) : 2.5f;
		// Build must come before StartScene, because StartScene turns only the objects built since
		// the last start into the scene.
		GameManager game = Build ();
		MadLevel.currentLevelName = "Level " + game.levelNum;
		Engine.StartScene (scene);
		// The loop ends once a script asks for a level; by then Frame has emptied the scene.
		for (int frame = 1; Application.levelAsked == null; frame++) {
			// This cap allows ten seconds past the finish at 0.1 s frames: a finish of 2.5 gives
			// (2.5 + 10) * 10 = 125 frames.
			if (frame > (finish + 10) * 10) {
				Console.WriteLine ("Time stays frozen (timeScale " + Time.timeScale + "): the run ends here.");
				return;
			}
			// The finish line and the result page of the level.
			if (game.elapsedTime >= finish)
				MainController.LevelCompleted = MainController.LevelPage = true;
			// Each frame advances the engine clock by 0.1 s times the time scale.
			Engine.Frame (.1f);
			// At a time scale of 1, every tenth frame is one second of level clock.
			if (frame % 10 == 0)
				Show (game);
		}
		// The result objects are built after the level scene was emptied, so the next StartScene
		// starts them alone.
		UILabel total = BuildResult ();
		Engine.StartScene (16);
		Engine.Frame (.1f);
		// Only the stars stored as true under the current level name are listed.
		string stars = string.Join (" ", new[] { "star_1", "star_2", "star_3" }.Where (star => MadLevelProfile.GetLevelBoolean (MadLevel.currentLevelName, star)));
		Console.WriteLine ("Result: " + total.text + " | won " + MainController.levelWon + " | medal " + MainController.LevelMedals [game.levelNum] + " | stars " + stars + " | total money " + Money.TotalMoney);
	}

	static void Show (GameManager game) {
		// The countdown shows the first enabled texture, or "-" when none is enabled.
		UITexture shown = game.startNums.FirstOrDefault (number => number.enabled);
		// Find only sees active objects of the running scene.
		GameTimer timer = GameObject.Find ("HUD").GetComponent<GameTimer> ();
		ButtonSwitch button = GameObject.Find ("Button").GetComponent<ButtonSwitch> ();
		// The help state is printed only in scene 5; a Help object that is inactive counts as
		// closed.
		Console.WriteLine ("countdown " + (shown == null ? "-" : shown.gameObject.name)
			+ " | clock " + game.textMIN.text + ":" + game.textSEC.text + ":" + game.textMIL.text
			+ " | medals " + string.Join (" ", game.Medals.Where (medal => medal.active).Select (medal => medal.gameObject.name))
			+ " | timer " + timer.guitext.text + " " + timer.guitexts.text
			+ " | button " + (button.buttonUp.activeSelf ? "up" : "down")
			+ (Application.loadedLevel != 5 ? "" : " | help " + (GameObject.Find ("UI Root/Help") == null ? "closed" : "open")));
	}

	/// <summary>Builds the objects of a level scene that the scripts look up.</summary>
	public static GameManager Build () {
		// Children carry their parent, so Find reaches them by paths such as "UI Root/Help".
		GameObject root = new GameObject ("UI Root");
		new GameObject ("GameController", root);
		new GameObject ("Help", root);
		new GameObject ("PausePopUpMenu", root);
		GameObject inGame = new GameObject ("InGameUI", root);
		foreach (string name in new[] { "3", "2", "1", "Go" })
			new GameObject (name, inGame).AddComponent<TweenScale> ().enabled = false;
		// The tags let scripts find these objects with FindGameObjectWithTag.
		GameObject sounds = new GameObject ("Sounds", null, "Dhunki");
		sounds.AddComponent<AudioSource> ();
		sounds.AddComponent<Sound> ().OtherSounds = new[] { "click", "count", "medal lost", "start" }.Select (name => new AudioClip { name = name }).ToArray ();
		// The level pays 100 on a win.
		new GameObject ("Main Camera", null, "MainCamera").AddComponent<Money> ().EarnedMoney = 100;
		GameManager game = new GameObject ("GameManager").AddComponent<GameManager> ();
		game.textMIN = Widget<UILabel> ("MIN");
		game.textSEC = Widget<UILabel> ("SEC");
		game.textMIL = Widget<UILabel> ("MIL");
		game.textMIN.text = game.textSEC.text = game.textMIL.text = "00";
		game.Medals = new[] { Widget<UITexture> ("gold"), Widget<UITexture> ("silver"), Widget<UITexture> ("bronze") };
		game.startNums = new[] { Widget<UITexture> ("1"), Widget<UITexture> ("2"), Widget<UITexture> ("3"), Widget<UITexture> ("START") };
		game.levelNum = 1;
		game.GoldTime = 2;
		GameObject hud = new GameObject ("HUD");
		GameTimer timer = hud.AddComponent<GameTimer> ();
		timer.guitext = hud.AddComponent<GUIText> ();
		timer.guitexts = hud.AddComponent<GUIText> ();
		ButtonSwitch button = new GameObject ("Button").AddComponent<ButtonSwitch> ();
		button.buttonUp = new GameObject ("Up");
		button.buttonDown = new GameObject ("Down");
		return game;
	}

	/// <summary>Builds the result scene and hands back its total money label.</summary>
	public static UILabel BuildResult () {
		UILabel total = Widget<UILabel> ("Total");
		new GameObject ("Result").AddComponent<GameWinTotalMoney> ().tm = total;
		return total;
	}

	/// <summary>
	/// The object has no parent, so Find locates it by its name alone.
	/// </summary>
	static T Widget<T> (string name) where T : Component, new () {
		return new GameObject (name).AddComponent<T> ();
	}
}
