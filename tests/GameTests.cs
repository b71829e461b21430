// One test for each thing the game offers, through the scenes the host example builds and the real
// scripts, driven as the example drives them; then the rules they rest on, beside their test.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Engine state is static (prefs, time scale, the loaded scene), so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Collects what scripts and stubs print, such as the ad and open lines, for the Contains
	/// checks.
	/// </summary>
	readonly StringWriter output = new StringWriter ();

	public GameTests ()
	{
		// A fresh file that does not yet exist, so every pref starts at its default and nothing
		// carries over between tests.
		PlayerPrefs.Load (Path.Combine (Path.GetTempPath (), Guid.NewGuid () + ".prefs"));
		Console.SetOut (output);
		Time.timeScale = 1;
		AudioListener.volume = 1;
		// These statics outlive scene loads, so the flags an earlier test set are cleared here.
		mainMenu.isNext = playUI.IsSplashShow = Loop.quit = false;
		// Registering again replaces each builder.
		Host.Scenes ();
	}

	static void Load (string scene)
	{
		SceneManager.LoadScene (scene);
		// One frame: the scene is built at its end, and its scripts' Awake and Start have run when
		// Load returns.
		Loop.Frame ();
	}

	static mainMenu Menu ()
	{
		Load ("mainMenu");
		return Get ("mainMenu").GetComponent<mainMenu> ();
	}

	static void Do (params string[] lines)
	{
		Array.ForEach (lines, Host.Do);
	}

	static GameObject Get (string name)
	{
		// Unlike GameObject.Find, this also finds hidden objects, taking the first by creation
		// order; it throws if no object has the name.
		return Loop.objects.First (g => g.name == name);
	}

	static bool Shown (string name)
	{
		return Get (name).activeInHierarchy;
	}

	static string ShownCar ()
	{
		// A null Find result converts to false, so this picks the one car that is active in
		// hierarchy.
		return new[] { "Car_1", "Car_2", "Car_3" }.First (name => GameObject.Find (name));
	}

	[Fact]
	public void MenuStartShowsSavedOrDefaultSettingsAndOpensTheMainPanel ()
	{
		// Set away from 1 first, so the later assert shows that the menu's start restores normal
		// time.
		Time.timeScale = 0.001f;
		mainMenu menu = Menu ();
		Assert.Equal (new[] { 1f, 1f }, new[] { menu.musicVolume.value, menu.soundVolume.value });
		Assert.Equal ("500", menu.blance.text);
		Assert.True (menu.tilt.activeSelf);
		// With no saved levelNum only level 1 is open: lock 0 off, lock 1 on.
		Assert.Equal (new[] { false, true }, menu.locks.Take (2).Select (l => l.activeSelf));
		Assert.Equal (1, Time.timeScale);
		Assert.True (Shown ("mainMenuPannel"));
		PlayerPrefs.SetFloat ("musicControll", 0.25f);
		PlayerPrefs.SetInt ("Score", 900);
		PlayerPrefs.SetInt ("controll", 2);
		// levelNum 3 opens three levels, so locks 0 to 2 are off and lock 3 is on.
		PlayerPrefs.SetInt ("levelNum", 3);
		menu = Menu ();
		Assert.Equal (0.25f, menu.musicVolume.value);
		Assert.Equal ("900", menu.blance.text);
		Assert.True (menu.steering.activeSelf && !menu.tilt.activeSelf);
		Assert.Equal (new[] { false, false, false, true }, menu.locks.Take (4).Select (l => l.activeSelf));
	}

	[Fact]
	public void MenuNavigationSwitchesPanelsAndCallsAds ()
	{
		Menu ();
		Do ("onPlayClick");
		Assert.True (Shown ("carSelectPanel") && !Shown ("mainMenuPannel"));
		Do ("OnsettingClick");
		Assert.True (Shown ("settingPanel") && !Shown ("carSelectPanel"));
		Do ("onSettingBackClick", "onSelectCar");
		Assert.True (Shown ("levelSelectPannel") && !Shown ("carSelectPanel"));
		Do ("onBackClick");
		Assert.True (Shown ("carSelectPanel") && !Shown ("levelSelectPannel"));
		Do ("onSelectCarBack");
		Assert.True (Shown ("mainMenuPannel") && !Shown ("carSelectPanel"));
		Do ("onOtherClick");
		Assert.True (Shown ("otherPanel"));
		Do ("onOtherClickBack");
		Assert.False (Shown ("otherPanel"));
		// Ad calls are checked through the lines the ad stub prints.
		Assert.Contains ("ad: show large bottom right", output.ToString ());
		Assert.Contains ("ad: remove bottom native left small", output.ToString ());
	}

	[Fact]
	public void CarBrowsingShowsEachCarWithItsPriceOrItsSelectButton ()
	{
		mainMenu menu = Menu ();
		Do ("onPlayClick", "selectCarNext");
		// carID is zero-based, so Car_2 has ID 1; its price is also stored under price_2.
		Assert.Equal (("Car_2", 1, 5000, "$ 5000"), (ShownCar (), PlayerPrefs.GetInt ("carID"), PlayerPrefs.GetInt ("price_2"), menu.carPrice.text));
		Assert.True (Shown ("locker") && Shown ("buyButton") && Shown ("pricePanel") && !Shown ("selectButton"));
		Do ("selectCarNext");
		Assert.Equal (("Car_3", 2, 7500, "$ 7500"), (ShownCar (), PlayerPrefs.GetInt ("carID"), PlayerPrefs.GetInt ("price_3"), menu.carPrice.text));
		Assert.True (Shown ("locker") && Shown ("buyButton") && !Shown ("selectButton"));
		Do ("selectCarNext");
		// Next wraps from Car_3 to Car_1, which needs no purchase, so only the select button
		// shows.
		Assert.Equal (("Car_1", 0), (ShownCar (), PlayerPrefs.GetInt ("carID")));
		Assert.True (Shown ("selectButton") && !Shown ("locker") && !Shown ("buyButton") && !Shown ("pricePanel"));
		// Previous wraps backwards, from Car_1 to Car_3, then Car_2, then Car_1.
		Assert.Equal (new[] { "Car_3", "Car_2", "Car_1" }, new[] { 0, 1, 2 }.Select (_ => { Do ("selectCarPre"); return ShownCar (); }));
		// Saving 2 under car_2 marks it bought, so it shows as selectable on return.
		PlayerPrefs.SetInt ("car_2", 2);
		Do ("selectCarNext");
		Assert.True (Shown ("selectButton") && !Shown ("locker") && !Shown ("buyButton") && !Shown ("pricePanel"));
	}

	[Fact]
	public void BuyingACarTakesItsPriceOrShowsTheLowBalanceError ()
	{
		PlayerPrefs.SetInt ("Score", 6000);
		mainMenu menu = Menu ();
		Do ("onPlayClick", "selectCarNext", "buyCarConfirmation");
		Assert.True (Shown ("confirmationPanel"));
		Do ("buyCarNo");
		Assert.False (Shown ("confirmationPanel"));
		Do ("buyCarConfirmation", "buyCarYes");
		// 6000 − 5000 leaves 1000 coins, and the balance text updates at once.
		Assert.Equal ((1000, 2, "1000"), (PlayerPrefs.GetInt ("Score"), PlayerPrefs.GetInt ("car_2"), menu.blance.text));
		Assert.True (Shown ("selectButton") && !Shown ("buyButton") && !Shown ("locker") && !Shown ("confirmationPanel"));
		// Car_3 costs 7500, more than the 1000 left, so nothing is taken or saved.
		Do ("selectCarNext", "buyCarConfirmation", "buyCarYes");
		Assert.True (Shown ("lowBlanceError"));
		Assert.Equal ((1000, 0), (PlayerPrefs.GetInt ("Score"), PlayerPrefs.GetInt ("car_3")));
		Do ("lowblanceErrorOk");
		Assert.False (Shown ("lowBlanceError"));
	}

	[Fact]
	public void BuyingWithTheStartingCoinsKeepsThem ()
	{
		mainMenu menu = Menu ();
		Do ("onPlayClick", "selectCarNext", "buyCarConfirmation", "buyCarYes");
		Assert.True (Shown ("lowBlanceError"));
		Assert.Equal (("500", 500, 0), (menu.blance.text, PlayerPrefs.GetInt ("Score", 500), PlayerPrefs.GetInt ("car_2")));
	}

	[Fact]
	public void ControlModeCyclesBothWaysAndIsSaved ()
	{
		Menu ();
		Do ("onPlayClick", "OnsettingClick");
		// Next cycles tilt, button, steering, tilt and back reverses it; Single requires exactly
		// one mode object to be shown.
		foreach ((string click, string mode, int saved) in new[] { ("OnControllSelectnext", "button", 1), ("OnControllSelectnext", "steering", 2), ("OnControllSelectnext", "tilt", 0), ("OnControllSelectnextback", "steering", 2), ("OnControllSelectnextback", "button", 1), ("OnControllSelectnextback", "tilt", 0) })
		{
			Do (click);
			Assert.Equal ((mode, saved), (new[] { "tilt", "button", "steering" }.Single (m => GameObject.Find (m)), PlayerPrefs.GetInt ("controll")));
		}
	}

	[Fact]
	public void SettingsBackSavesBothVolumes ()
	{
		mainMenu menu = Menu ();
		Do ("onPlayClick", "OnsettingClick");
		// The host cannot drag a slider, so the values are set directly before the back click
		// saves them.
		menu.musicVolume.value = 0.3f;
		menu.soundVolume.value = 0.6f;
		Do ("onSettingBackClick");
		Assert.Equal ((0.3f, 0.6f), (PlayerPrefs.GetFloat ("musicControll"), PlayerPrefs.GetFloat ("soundControll")));
		Assert.True (Shown ("carSelectPanel") && !Shown ("settingPanel"));
	}

	[Fact]
	public void SelectLevelShowsLoadingThenLoadsGamePlayAfterTheAds ()
	{
		Menu ();
		Do ("onPlayClick", "onSelectCar", "selectLevel 0");
		Assert.True (Shown ("LoadingPannel"));
		// The default of -1 tells an unset key apart from level 0.
		Assert.Equal (0, PlayerPrefs.GetInt ("level", -1));
		// The scene changes between 4.9 and 5 seconds after the click.
		Do ("wait 4.9");
		Assert.Equal ("mainMenu", Loop.scene);
		Do ("wait 0.1");
		Assert.Equal ("GamePlay", Loop.scene);
		Assert.Contains ("ad: show small top left native", output.ToString ());
	}

	[Fact]
	public void ALockedLevelDoesNotStart ()
	{
		Menu ();
		// Level 1 is locked since levelNum defaults to 1; 6 s outlasts the 5 s load delay.
		Do ("onPlayClick", "onSelectCar", "selectLevel 1", "wait 6");
		Assert.Equal (("mainMenu", -1), (Loop.scene, PlayerPrefs.GetInt ("level", -1)));
		Assert.False (Shown ("LoadingPannel"));
	}

	[Fact]
	public void QuitDialogOpensClosesAndQuits ()
	{
		Menu ();
		Do ("onQuit");
		Assert.True (Shown ("quitPanel"));
		Do ("onQuitClose");
		Assert.False (Shown ("quitPanel"));
		Do ("onQuit", "QuitGame");
		// Application.Quit in the stub only sets Loop.quit, which ends the host's read loop.
		Assert.True (Loop.quit);
	}

	[Fact]
	public void MoreGamesOpensTheStorePage ()
	{
		Menu ();
		Do ("onOtherClick", "moreGame");
		// Only the printed link's prefix is checked.
		Assert.Contains ("open https://play.google.com/store/apps/developer?id=", output.ToString ());
	}

	[Fact]
	public void ShownCarsTurnAFifthOfADegreeAFrame ()
	{
		Menu ();
		// 0.5 s is 30 frames, and 30 × 0.2 degrees is 6, compared to 3 decimal places.
		Do ("wait 0.5");
		Assert.Equal (6f, Get ("Car_1").transform.rotation.eulerAngles.y, 3);
		// Car_2 is hidden, so its script gets no Update.
		Assert.Equal (0f, Get ("Car_2").transform.rotation.eulerAngles.y);
	}

	[Fact]
	public void FirstStartShowsTheSplashThenTheMenu ()
	{
		Load ("LoadingScene");
		Assert.True (Shown ("splash"));
		// The splash coroutine waits 3 s of game time: still loading at 2.9 s, menu by 3 s.
		Do ("wait 2.9");
		Assert.Equal ("LoadingScene", Loop.scene);
		Do ("wait 0.1");
		Assert.Equal ("mainMenu", Loop.scene);
	}

	[Fact]
	public void LevelSetupPlacesTheChosenCarAndStartsTheLevelsTimer ()
	{
		AudioListener.volume = 0;
		Load ("GamePlay");
		// Level 0 gets 100 s, and the volume comes from soundControll, 1 when unset.
		Assert.Equal ((100, 1f), (playUI.time, AudioListener.volume));
		PlayerPrefs.SetInt ("level", 11);
		PlayerPrefs.SetInt ("carID", 2);
		PlayerPrefs.SetInt ("controll", 2);
		PlayerPrefs.SetFloat ("soundControll", 0.4f);
		Load ("GamePlay");
		Assert.True (RCC_Settings.Instance.useSteeringWheelForSteering && !RCC_Settings.Instance.useAccelerometerForSteering);
		// carID 2 is Car_3; it must sit at level 11's "position" child and be the camera's target.
		Transform car = Get ("Car_3").transform, start = Get ("level_11").transform.FindChild ("position");
		Assert.Same (car, Get ("camera").GetComponent<RCC_Camera> ().playerCar);
		Assert.Equal ((start.position, start.rotation.eulerAngles), (car.position, car.rotation.eulerAngles));
		Assert.True (Shown ("Car_3") && Shown ("level_11") && !Shown ("Car_1") && !Shown ("level_0"));
		// Level 11 gets 150 s, not level 0's 100.
		Assert.Equal ((150, 0.4f), (playUI.time, AudioListener.volume));
	}

	[Fact]
	public void TimerCountsDownAndFailsTheLevelAtZero ()
	{
		Load ("GamePlay");
		Do ("wait 1");
		// 60 frames at timeScale 1 make one second, one tick of the timer.
		Assert.Equal ("99", Get ("timerPannel").GetComponent<UnityEngine.UI.Text> ().text);
		// Setting the static directly skips ahead to the last second.
		playUI.time = 1;
		Do ("wait 1");
		Assert.Equal (0, playUI.time);
		Assert.True (Shown ("levelFailPannel") && !Shown ("Controll"));
		Assert.Equal ((0f, 0.001f), (AudioListener.volume, Time.timeScale));
		Assert.Contains ("ad: show level fail", output.ToString ());
	}

	[Fact]
	public void PauseStopsTheTimerAndResumeGoesOn ()
	{
		PlayerPrefs.SetFloat ("soundControll", 0.7f);
		Load ("GamePlay");
		Do ("wait 2", "onPauseClick");
		Assert.True (Shown ("levelPausePannel") && !Shown ("Controll"));
		Assert.Equal ((0f, 0.001f), (AudioListener.volume, Time.timeScale));
		// At timeScale 0.001, 5 real seconds are 0.005 s of game time, so the timer stays at 98.
		Do ("wait 5");
		Assert.Equal (98, playUI.time);
		Do ("onResumeClick");
		Assert.True (!Shown ("levelPausePannel") && Shown ("Controll"));
		// Resume restores the saved sound volume, 0.7, and normal time.
		Assert.Equal ((0.7f, 1f), (AudioListener.volume, Time.timeScale));
		Do ("wait 1");
		Assert.Equal (97, playUI.time);
	}

	[Fact]
	public void RestartReloadsTheLevelAtNormalTime ()
	{
		Load ("GamePlay");
		Do ("wait 3", "onPauseClick", "onRestartClick");
		Assert.Equal (("GamePlay", 1f, 100), (Loop.scene, Time.timeScale, playUI.time));
		Assert.False (Shown ("levelPausePannel"));
		// The reload runs the builder again: the timer is back at 100 and the passenger is in
		// place.
		Assert.True (Shown ("passenger"));
	}

	[Fact]
	public void ExitGoesBackToTheMenuThroughTheLoadingScene ()
	{
		PlayerPrefs.SetFloat ("musicControll", 0.3f);
		Load ("GamePlay");
		Do ("onPauseClick", "onExit");
		// onExit sets IsSplashShow, so the loading scene skips the splash and asks for the menu in
		// its Start.
		Assert.Equal (("LoadingScene", 0.3f, 1f), (Loop.scene, AudioListener.volume, Time.timeScale));
		Assert.False (Shown ("splash"));
		// That request takes effect at the end of one more frame.
		Loop.Frame ();
		Assert.Equal ("mainMenu", Loop.scene);
	}

	[Fact]
	public void PassengerWalksToTheCarAndGetsIn ()
	{
		Load ("GamePlay");
		Do ("wait 4");
		// After 4 s the passenger has covered about 16 of its 20 units at 4 a second.
		Assert.True (Shown ("passenger") && !Shown ("dropPassenger"));
		Do ("wait 1.5");
		// Destroy takes effect at frame end and removes the object from Loop.objects, so Find
		// gives null.
		Assert.Null (GameObject.Find ("passenger"));
		Assert.True (Shown ("dropPassenger"));
	}

	[Fact]
	public void DropOffCompletesTheLevelWithCoinsForTheTimeLeft ()
	{
		Load ("GamePlay");
		// About 5 s of pick-up plus the 15 s drop-off walk: not done at 18 s, done by 21 s.
		Do ("wait 18");
		Assert.False (Shown ("levelCompletePannel"));
		Do ("wait 3");
		Assert.True (Shown ("levelCompletePannel") && !Shown ("Controll"));
		Assert.InRange (playUI.time, 70, 90);
		// Level 0 + 2 gives levelNum 2; with 80 s left, for example, 800 is added to the default
		// 500.
		Assert.Equal ((2, 500 + 10 * playUI.time), (PlayerPrefs.GetInt ("levelNum"), PlayerPrefs.GetInt ("Score")));
		Assert.Equal ((0f, 0.001f), (AudioListener.volume, Time.timeScale));
		int left = playUI.time;
		// Restoring normal time shows the timer coroutine was stopped, not only slowed.
		Time.timeScale = 1;
		Do ("wait 2");
		Assert.Equal (left, playUI.time);
	}

	[Fact]
	public void AFinishedLevelNeverLowersNorOverrunsTheUnlockedLevels ()
	{
		PlayerPrefs.SetInt ("levelNum", 5);
		Load ("GamePlay");
		Do ("levelComplete");
		// Finishing level 0 would give 2, below the saved 5, so 5 stays.
		Assert.Equal (5, PlayerPrefs.GetInt ("levelNum"));
		PlayerPrefs.SetInt ("level", 19);
		PlayerPrefs.SetInt ("levelNum", 20);
		Load ("GamePlay");
		Do ("levelComplete");
		// 19 + 2 = 21 is capped at the 20 levels.
		Assert.Equal (20, PlayerPrefs.GetInt ("levelNum"));
	}

	[Fact]
	public void NextLevelOpensCarSelectionInTheMenu ()
	{
		Load ("GamePlay");
		Do ("levelComplete", "onNextLevel");
		Assert.Equal (("mainMenu", 1f), (Loop.scene, Time.timeScale));
		Assert.True (Shown ("carSelectPanel") && !Shown ("mainMenuPannel"));
		Assert.False (mainMenu.isNext);
	}
}
