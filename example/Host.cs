// The host example: it does the part of the Unity player that the scripts leave to it. It builds the
// three scenes that the scripts load by name, with the real scripts on their objects, then loads
// "LoadingScene" and turns each typed line into a button's click or a wait.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
	public static void Main ()
	{
		// Builders must be registered first: LoadScene throws an ArgumentException for a name that
		// has none.
		Scenes ();
		SceneManager.LoadScene ("LoadingScene");
		// LoadScene only records the name; this frame builds the scene at its end and runs its
		// scripts' Awake and Start, so Show already sees the new scene.
		Loop.Frame ();
		Show ();
		string line;
		while (!Loop.quit && (line = Console.ReadLine ()) != null)
		{
			Do (line);
			Show ();
		}
	}

	/// <summary>
	/// "NAME [NUMBER]" clicks the button whose handler is NAME on an active script, then runs a
	/// frame; "wait SECONDS" runs that many seconds of frames.
	/// </summary>
	public static void Do (string line)
	{
		// Removing empty entries lets repeated spaces pass, so "wait  2" is still two words.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 2 && words [0] == "wait")
		{
			// Loop.Run plays round(seconds × 60) frames, e.g. 294 for 4.9; each adds only
			// timeScale/60 of game time, so at a timeScale of 0.001 timers and walkers barely
			// move.
			Loop.Run (float.Parse (words [1], CultureInfo.InvariantCulture));
			return;
		}
		// Objects are tried in creation order through their first MonoBehaviour; an object with
		// none gives null, which the ?. below skips.
		foreach (MonoBehaviour script in Loop.Active ().Select (g => g.GetComponent<MonoBehaviour> ()))
		{
			// DeclaredOnly keeps inherited members such as StartCoroutine or print from matching a
			// typed word; the first script that declares the name wins.
			MethodInfo handler = script?.GetType ().GetMethod (words [0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (handler != null)
			{
				// Each further word becomes an int argument, so "selectLevel 0" calls
				// selectLevel(0); a word that is not an integer makes int.Parse throw.
				handler.Invoke (script, words.Skip (1).Select (w => (object)int.Parse (w)).ToArray ());
				// This frame lets a requested scene load or a just-started coroutine act before
				// Show prints.
				Loop.Frame ();
				return;
			}
		}
		Console.WriteLine ("no script here has " + line);
	}

	static void Show ()
	{
		Console.WriteLine (Loop.scene + ": volume " + AudioListener.volume + ", timeScale " + Time.timeScale);
		// Only objects active in hierarchy are listed, so children of a hidden panel are left out
		// even when their own flag is on.
		Console.WriteLine ("  " + string.Join (", ", Loop.Active ().Select (Describe)));
	}

	static string Describe (GameObject g)
	{
		Text text = g.GetComponent<Text> ();
		Slider slider = g.GetComponent<Slider> ();
		// A Text's string, quoted, wins over a Slider's value on the same object.
		return g.name + (text != null ? " \"" + text.text + "\"" : slider != null ? " " + slider.value : "");
	}

	public static void Scenes ()
	{
		// The splash starts hidden; loadingScene.Start shows it only on a first start.
		Loop.Register ("LoadingScene", () => Make ("loading").AddComponent<loadingScene> ().splash = Make ("splash", null, false));
		Loop.Register ("mainMenu", MainMenu);
		Loop.Register ("GamePlay", GamePlay);
	}

	static void MainMenu ()
	{
		mainMenu menu = Make ("mainMenu").AddComponent<mainMenu> ();
		menu.mainMenuPannel = Make ("mainMenuPannel", null, false);
		menu.carSelectPanel = Make ("carSelectPanel", null, false);
		menu.levelSelectPannel = Make ("levelSelectPannel", null, false);
		// The locks are active children of the hidden level panel, so they count as shown only
		// while that panel is open.
		menu.locks = Enumerable.Range (0, 20).Select (i => Make ("lock_" + i, menu.levelSelectPannel)).ToArray ();
		menu.settingPanel = Make ("settingPanel", null, false);
		menu.tilt = Make ("tilt", menu.settingPanel, false);
		menu.button = Make ("button", menu.settingPanel, false);
		menu.steering = Make ("steering", menu.settingPanel, false);
		menu.musicVolume = Make ("musicVolume", menu.settingPanel).AddComponent<Slider> ();
		menu.soundVolume = Make ("soundVolume", menu.settingPanel).AddComponent<Slider> ();
		menu.LoadingPannel = Make ("LoadingPannel", null, false);
		menu.otherPanel = Make ("otherPanel", null, false);
		menu.confirmationPanel = Make ("confirmationPanel", null, false);
		menu.lowBlanceError = Make ("lowBlanceError", null, false);
		menu.quitPanel = Make ("quitPanel", null, false);
		// Only Car_1 starts active; Loop calls Update only on active objects, so the hidden cars'
		// rotate scripts get no Update.
		menu.car = Enumerable.Range (1, 3).Select (i => Make ("Car_" + i, null, i == 1)).ToArray ();
		Array.ForEach (menu.car, car => car.AddComponent<rotate> ());
		menu.blance = Make ("blance").AddComponent<Text> ();
		menu.locker = Make ("locker", menu.carSelectPanel, false);
		menu.pricePanel = Make ("pricePanel", menu.carSelectPanel, false);
		menu.carPrice = Make ("carPrice", menu.pricePanel).AddComponent<Text> ();
		menu.selectButton = Make ("selectButton", menu.carSelectPanel);
		menu.buyButton = Make ("buyButton", menu.carSelectPanel, false);
	}

	/// <summary>
	/// Each level: the car's start "position", a passenger 20 units off who walks to it, and a
	/// drop-off passenger who walks 60 units from it to the destination, both at 4 units a second.
	/// </summary>
	static void GamePlay ()
	{
		GameObject camera = Make ("camera");
		camera.tag = "camera";
		camera.AddComponent<RCC_Camera> ();
		GameObject ui = Make ("UI");
		playUI play = ui.AddComponent<playUI> ();
		play.Car = Enumerable.Range (1, 3).Select (i => Make ("Car_" + i, null, false)).ToArray ();
		play.levelPausePannel = Make ("levelPausePannel", ui, false);
		play.levelFailPannel = Make ("levelFailPannel", ui, false);
		play.timerPannel = Make ("timerPannel", ui).AddComponent<Text> ();
		// gamePlay.levelComplete finds this child by name with FindChild and hides it; without it
		// FindChild gives null there.
		Make ("Controll", ui);
		GameObject complete = Make ("levelCompletePannel", ui, false);
		play.levels = new GameObject[20];
		for (int i = 0; i < 20; i++)
		{
			// Each level's children share names; GameObject.Find sees only objects active in
			// hierarchy, so it returns those of the shown level.
			GameObject level = play.levels [i] = Make ("level_" + i, null, false);
			Transform start = Make ("position", level).transform;
			// Level i starts at x = 100·i turned 10·i degrees about y; level 11 starts at (1100,
			// 0, 0) facing 110 degrees.
			start.position = new Vector3 (100 * i, 0, 0);
			start.rotation.eulerAngles = new Vector3 (0, 10 * i, 0);
			gamePlay game = level.AddComponent<gamePlay> ();
			game.UI = ui;
			game.levelCompletePannel = complete;
			game.passenger = Make ("passenger", level);
			game.passenger.transform.position = start.position + new Vector3 (20, 0, 0);
			// The stub loop moves objects only by Rigidbody velocity × timeScale/60 each frame.
			game.passenger.AddComponent<Rigidbody> ();
			passengerMoveAndSite pickUp = game.passenger.AddComponent<passengerMoveAndSite> ();
			pickUp.WayPoints = new[] { start };
			// 20 units at 4 a second is about 5 s of game time to reach the car.
			pickUp.Speed = 4;
			Transform destination = Make ("destination", level).transform;
			destination.position = start.position + new Vector3 (0, 0, 60);
			game.dropPassenger = Make ("dropPassenger", level, false);
			game.dropPassenger.transform.position = start.position;
			game.dropPassenger.AddComponent<Rigidbody> ();
			passengerDrop dropOff = game.dropPassenger.AddComponent<passengerDrop> ();
			dropOff.WayPoints = new[] { destination };
			// 60 units at 4 a second is about 15 s, so a level ends roughly 20 s after it loads.
			dropOff.Speed = 4;
		}
	}

	static GameObject Make (string name, GameObject parent = null, bool active = true)
	{
		// The constructor adds the object to Loop.objects, which a scene load clears, so only
		// objects made inside a scene's builder outlast its load.
		GameObject g = new GameObject (name);
		if (parent != null)
		{
			g.transform.parent = parent.transform;
		}
		g.SetActive (active);
		return g;
	}
}
