/*
 * Drives the whole game from tests through the static Player: Begin clears the stored PlayerPrefs,
 * seeds chosen integer prefs and starts a run, then Play feeds it text commands such as load,
 * call, wait, key, trigger and touch. Both helpers swap Console output for a fresh StringWriter,
 * so each returns only the text printed during its own calls, and tests search that text for ad,
 * sound, dialog and scene messages. Scenes, components, prefs, Time.timeScale and the console are
 * shared process-wide, which is why the assembly turns off test parallelization.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each of the game's features through the player's own scenes and commands.
/// </summary>
public class PlayerTests
{
	/// <summary>
	/// A new run of the game with only the given PlayerPrefs ("key=value") stored.
	/// </summary>
	static string Begin (params string[] prefs)
	{
		// Redirecting the console before anything else runs means start-up messages land in this
		// writer rather than a previous test's.
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		// Clearing every pref first keeps values written by earlier tests from leaking into this
		// run.
		PlayerPrefs.DeleteAll ();
		// Each entry is split on '=' into a key and an integer value, so "level 3=1" stores 1
		// under "level 3"; a value that is not an integer makes int.Parse throw a FormatException.
		foreach (string pref in prefs)
			PlayerPrefs.SetInt (pref.Split ('=') [0], int.Parse (pref.Split ('=') [1]));
		Player.Start ();
		return output.ToString ();
	}

	static string Play (params string[] commands)
	{
		// A new writer per call keeps the returned text limited to these commands, which lets a
		// test check one step's output in isolation.
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		foreach (string command in commands)
			Player.Command (command);
		return output.ToString ();
	}

	static T Get<T> () where T : Component
	{
		// Takes the first match; if no such component exists, indexing the empty array throws.
		return UnityEngine.Object.FindObjectsOfType<T> () [0];
	}

	static T Find<T> (string name) where T : Component
	{
		// GameObject.Find returns null for a missing name, so a test that asks for an absent
		// object fails with a NullReferenceException rather than an assertion.
		return GameObject.Find (name).GetComponent<T> ();
	}

	static string Scene { get { return Application.loadedLevelName; } }

	/// <summary>
	/// Opens the level and lets carController start.
	/// </summary>
	static carController Level (string scene = "level 1")
	{
		Play ("load " + scene, "wait 0.1");
		return Get<carController> ();
	}

	[Fact]
	public void StartUpStoresRateAndOpensTheMainMenu ()
	{
		Begin ();
		Assert.Equal ("main menu", Scene);
		// Start-up alone is expected to store 1 under "rate" and open the main menu.
		Assert.Equal (1, PlayerPrefs.GetInt ("rate"));
	}

	[Fact]
	public void MusicIsOnAtFirstRunTogglesFromTheFirstPressAndIsReadAtTheNextStart ()
	{
		Begin ();
		mainMenuManager menu = Get<mainMenuManager> ();
		Assert.Equal (1, PlayerPrefs.GetInt ("sound"));
		Assert.True (menu.audio.isPlaying);
		Play ("call toggleSound");
		Assert.Equal (0, PlayerPrefs.GetInt ("sound"));
		Assert.False (menu.audio.isPlaying);
		Assert.True (menu.soundOff.enabled && !menu.soundOn.enabled);
		Play ("call toggleSound");
		Assert.Equal (1, PlayerPrefs.GetInt ("sound"));
		Assert.True (menu.audio.isPlaying);
		Assert.True (menu.soundOn.enabled && !menu.soundOff.enabled);
		// Turning sound off before restarting, without clearing prefs, checks that the stored 0 is
		// read at the next start.
		Play ("call toggleSound");
		Player.Start ();
		menu = Get<mainMenuManager> ();
		Assert.False (menu.audio.isPlaying);
		Assert.True (menu.soundOff.enabled && !menu.soundOn.enabled);
	}

	[Fact]
	public void MainMenuOpensItsScreensTheStoreAndTheExitCanvas ()
	{
		// Seeding "passed=3" checks that opening the menu resets the counter to 0 and prints the
		// ad start-up line.
		Assert.Contains ("ad: AdMob.StartAdMob", Begin ("passed=3"));
		Assert.Equal (0, PlayerPrefs.GetInt ("passed"));
		Assert.Contains ("open URL: market://details?id=YOUR_APP_ID", Play ("call rateUs"));
		Play ("key Escape");
		Assert.True (Find<Canvas> ("exit").enabled);
		Assert.False (Find<Canvas> ("menu").enabled);
		Play ("call exitNo");
		Assert.False (Find<Canvas> ("exit").enabled);
		Assert.True (Find<Canvas> ("menu").enabled);
		Play ("call instructions");
		Assert.Equal ("instructions", Scene);
		Play ("load main menu", "call play");
		Assert.Equal ("level selection", Scene);
		// Marking "level 11" as unlocked moves Play from the first selection page to the second.
		PlayerPrefs.SetInt ("level 11", 1);
		Play ("load main menu", "call play");
		Assert.Equal ("level selection 1", Scene);
		Play ("load main menu", "call exitYes");
		Assert.True (Application.quitRequested);
	}

	[Fact]
	public void InstructionsGoBackToTheMenuAndPlayMusicBySetting ()
	{
		Begin ("sound=0");
		Play ("call instructions", "wait 0.1");
		Assert.False (Get<instructionManager> ().audio.isPlaying);
		Play ("call backButton");
		Assert.Equal ("main menu", Scene);
		PlayerPrefs.SetInt ("sound", 1);
		Play ("call instructions", "wait 0.1");
		Assert.True (Get<instructionManager> ().audio.isPlaying);
		Play ("key Escape");
		Assert.Equal ("main menu", Scene);
	}

	[Fact]
	public void LevelSelectionUnlocksNavigatesAndOpensALevelAfterItsBar ()
	{
		// Unlocks levels 3, 12 and 20 only, so the lock images on page 2 show 11 locked and 12 and
		// 20 open.
		Begin ("level 3=1", "level 12=1", "level 20=1");
		Play ("load level selection 1", "wait 0.1");
		Assert.True (Find<Image> ("lock 11").enabled);
		Assert.False (Find<Image> ("lock 12").enabled);
		Assert.False (Find<Image> ("lock 20").enabled);
		Play ("call ButtonPressed BackButton2");
		Assert.Equal ("level selection", Scene);
		Play ("call ButtonPressed NextButton", "call ButtonPressed BackButton");
		Assert.Equal ("level selection", Scene);
		Play ("call ButtonPressed back");
		Assert.Equal ("main menu", Scene);
		Play ("load level selection", "key Escape");
		Assert.Equal ("main menu", Scene);
		Play ("load level selection", "call ButtonPressed free roam");
		Assert.Equal ("free roam", Scene);

		// Level2 is still locked, so pressing it must leave the loading canvas hidden.
		Play ("load level selection", "wait 0.1", "call ButtonPressed Level2");
		Assert.True (Find<Image> ("lock 2").enabled);
		Assert.False (Find<Image> ("lock 3").enabled);
		Assert.False (Find<Canvas> ("loading").enabled);
		// After two seconds the loading bar has moved but the scene has not changed; the later
		// wait of 3.1 seconds passes the end of the bar.
		Play ("call ButtonPressed Level3", "wait 2");
		Assert.True (Find<Canvas> ("loading").enabled);
		Assert.False (Find<Canvas> ("levels").enabled);
		Assert.True (Find<Slider> ("loading bar").value > 0);
		Play ("wait 3.1");
		Assert.Equal ("level 1-1", Scene);
	}

	[Fact]
	public void OldLevelMenuOpensItsSceneWithoutUnlockCheck ()
	{
		Begin ();
		Play ("load menu", "call loadLevel20");
		Assert.Equal ("level 07-1", Scene);
	}

	[Fact]
	public void DrivingControlsSetTorqueSteeringAndFriction ()
	{
		Begin ();
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew ();
		carController car = Level ();
		// Opening the level within five seconds guards against the scene hanging during start-up.
		Assert.True (clock.ElapsedMilliseconds < 5000, "the level froze while opening");
		Play ("call verticalInput 1");
		// Expected torque, steering and friction values are compared to three decimal places where
		// physics floats may drift.
		Assert.Equal (28, car.wheelBR.motorTorque, 3);
		Assert.Equal (0, car.wheelBL.brakeTorque);
		Play ("call horizontalInput -1");
		Assert.Equal (-15, car.wheelFL.steerAngle);
		Assert.Equal (7, car.wheelBL.motorTorque, 3);
		Play ("call brakes 1");
		Assert.Equal (100, car.wheelBR.brakeTorque);
		Assert.Equal (0, car.wheelBR.motorTorque);
		Assert.Equal (0.04f, car.wheelFR.forwardFriction.stiffness);
		Assert.Equal (0.08f, car.wheelFL.sidewaysFriction.stiffness);
		Play ("call brakes 0", "call decelerate");
		Assert.Equal (1, car.wheelFR.forwardFriction.stiffness);
		Assert.Equal (28, car.wheelBL.brakeTorque, 3);
	}

	[Fact]
	public void ArrowsAddTenAndTheFinishCountsOnlyWithNoneLeft ()
	{
		Begin ();
		Level ("level 02");
		// Two arrows and then the finish leave the scene unchanged, because one arrow is still
		// present.
		Play ("trigger arrow", "trigger arrow", "trigger finish");
		Assert.Equal ("level 02", Scene);
		Assert.Single (UnityEngine.Object.FindObjectsOfType<Collider> (), c => c.name == "arrow");
		Play ("trigger arrow", "trigger finish");
		Assert.Equal ("level complete", Scene);
		// Three arrows at ten each give the expected score of 30, and completing "level 02" stores
		// 1 under "level 8".
		Assert.Equal (1, PlayerPrefs.GetInt ("level 8"));
		Assert.Equal (30, PlayerPrefs.GetInt ("score"));
	}

	[Fact]
	public void AFullTurnInTheAirScoresAndLandingOnTheCityEndsTheFlight ()
	{
		Begin ();
		carController car = Level ();
		Play ("leave ground");
		Assert.True (car.helpArrow.activeSelf);
		// A flip held for 0.8 seconds, then stopped and allowed to settle, is expected to count as
		// a full turn worth 5000 points.
		string output = Play ("call flip", "wait 0.8", "call DontFlip", "wait 0.2");
		Assert.Equal (5000, ScoreManager.getScore ());
		Assert.True (car.points.activeSelf);
		Assert.Contains ("car plays applause", output);
		Play ("touch ground");
		Assert.True (car.onGround);
		Assert.False (car.helpArrow.activeSelf);
		Assert.Equal ("level 1", Scene);
	}

	[Fact]
	public void OnLevelTwoTheRampAloneLaunchesTheCar ()
	{
		Begin ();
		carController car = Level ("level 01");
		Play ("leave ground");
		// On this level leaving the ground alone keeps onGround true; only leaving the ramp clears
		// it.
		Assert.True (car.onGround);
		Play ("leave ramp");
		Assert.False (car.onGround);
		Assert.True (car.helpArrow.activeSelf);
	}

	[Fact]
	public void ACarOnItsSideWrecksOnlyWhenSlow ()
	{
		Begin ();
		Level ();
		// At speed 20 a car rolled 90 degrees is not wrecked; dropping to speed 5 while still on
		// its side fails the level.
		Play ("speed 20", "roll 90");
		Assert.Equal ("level 1", Scene);
		Assert.Contains ("ad: CBExternal.showInterstitial(Default)", Play ("speed 5"));
		Assert.Equal ("level failed - wrecked", Scene);
	}

	[Fact]
	public void PauseStopsTimeAndMusicAndResumeUndoesIt ()
	{
		Begin ();
		carController car = Level ();
		Assert.Contains ("ad: LeadBoltWrapper.LoadInterstitial", Play ("key Escape"));
		// Pause sets the time scale to a tiny positive value rather than zero, and resume restores
		// 1.
		Assert.Equal (0.00001f, Time.timeScale);
		Assert.True (car.pauseCanvas.activeSelf);
		Assert.False (car.myCanvas.activeSelf);
		Assert.False (car.cam.audio.isPlaying);
		Play ("key Escape");
		Assert.Equal (1, Time.timeScale);
		Assert.True (car.myCanvas.activeSelf);
		Assert.True (car.cam.audio.isPlaying);
		Play ("call pauseButton", "call resumeButton");
		Assert.False (car.pauseCanvas.activeSelf);
	}

	[Fact]
	public void RestartReloadsTheLevelAfterItsBarAndMainMenuRestoresTime ()
	{
		Begin ();
		Level ();
		Play ("call pauseButton", "call mainMenu");
		Assert.Equal ("main menu", Scene);
		// Going to the main menu from pause must put the time scale back to 1, or the next level
		// would open frozen.
		Assert.Equal (1, Time.timeScale);
		carController car = Level ();
		Play ("call restart", "wait 1");
		Assert.True (car.loadingCanvas.activeSelf);
		Assert.True (car.loadingBar.value > 0);
		Play ("wait 2.1");
		Assert.Equal ("level 1", Scene);
		// A different carController instance proves the scene was actually reloaded and not just
		// left in place.
		Assert.NotSame (car, Get<carController> ());
	}

	[Fact]
	public void ScoreResetsWithTheLevelAndIsShown ()
	{
		Begin ();
		// Score added before the level is discarded when the level opens, so one arrow afterwards
		// shows 10, not 710.
		ScoreManager.addScore (700);
		Level ();
		Play ("trigger arrow");
		Assert.Equal ("SCORE: 10", Find<Text> ("score").text);
	}

	[Fact]
	public void LevelCompleteShowsTheScoreAndTheRatePromptAndGoesOn ()
	{
		Begin ("score=120");
		Assert.Contains ("ad: HZInterstitialAd.show(menu)", Play ("load level complete", "wait 0.1"));
		Assert.Equal ("SCORE: 120", Find<Text> ("score").text);
		Assert.NotNull (GameObject.Find ("rateUs"));
		Play ("call next");
		Assert.Equal ("level selection", Scene);
		PlayerPrefs.SetInt ("level 11", 1);
		Play ("load level complete", "call next");
		Assert.Equal ("level selection 1", Scene);
	}

	[Fact]
	public void RatePromptShowsEverySecondCompletionAndAFailureSkipsOne ()
	{
		Begin ();
		// Three completions in a row are expected to show the prompt on the first and third; a
		// failure before the fourth skips it.
		bool[] shown = new bool[4];
		for (int i = 0; i < 3; i++) {
			Play ("load level complete", "wait 0.1");
			shown [i] = GameObject.Find ("rateUs") != null;
		}
		Play ("load level failed - wrecked", "load level complete", "wait 0.1");
		shown [3] = GameObject.Find ("rateUs") != null;
		Assert.Equal (new[] { true, false, true, false }, shown);
	}

	[Fact]
	public void LevelFailedRetriesTheLastLevelAfterItsBar ()
	{
		Begin ();
		Level ();
		Play ("roll 180");
		Assert.Equal ("level failed - wrecked", Scene);
		// A wreck sets "passed" to 1.
		Assert.Equal (1, PlayerPrefs.GetInt ("passed"));
		Play ("call retry", "wait 2");
		Assert.True (Find<Canvas> ("loading").enabled);
		Assert.False (Find<Canvas> ("failed").enabled);
		Assert.True (Find<Slider> ("loading bar").value > 0);
		Play ("wait 3.1");
		Assert.Equal ("level 1", Scene);
	}

	[Fact]
	public void RetryWithNoLevelPlayedFailsAndTheScreenStays ()
	{
		// The last level is held outside PlayerPrefs, so Begin cannot clear it and the test resets
		// it first.
		levelManager.setLastLevel (null);
		Begin ();
		// The 5.1-second wait is longer than the retry bar, so a failed load has had time to
		// report and the scene must still be the failure screen.
		string output = Play ("load level failed - wrecked", "wait 0.1", "call retry", "wait 5.1");
		Assert.Contains ("couldn't be loaded", output);
		Assert.Equal ("level failed - wrecked", Scene);
		Play ("call mainMenu");
		Assert.Equal ("main menu", Scene);
	}

	[Fact]
	public void CameraFollowsTheCarToTheViewportPoint ()
	{
		Begin ();
		carController car = Level ();
		Play ("move 5 2 0");
		// Right after the car moves, the camera has not caught up, so the car sits left of centre
		// in the viewport.
		Assert.True (car.cam.WorldToViewportPoint (car.transform.position).x < 0.4f);
		Play ("wait 3");
		Vector3 point = car.cam.WorldToViewportPoint (car.transform.position);
		// After three seconds the car is expected at the viewport centre to two decimal places.
		Assert.Equal (0.5f, point.x, 2);
		Assert.Equal (0.5f, point.y, 2);
	}

	[Fact]
	public void EngineLoopsAtRaisedPitchWithSoundOn ()
	{
		Begin ();
		Level ();
		AudioSource engine = Find<AudioSource> ("engine");
		Assert.True (engine.isPlaying && engine.loop);
		Assert.Equal (1, engine.volume);
		Assert.Equal (1.2f, engine.pitch);
	}

	[Fact]
	public void GameMusicPlaysAndObstaclesCrash ()
	{
		Begin ();
		carController car = Level ();
		AudioSource source = car.GetComponent<AudioSource> ();
		Assert.True (car.cam.audio.isPlaying);
		Assert.Equal ("gamePlay", source.clip.name);
		// Each of these obstacles is expected to switch the clip to "crash" at volume 0.75 and
		// return to "gamePlay" after about a second; "Barrel2" must not.
		foreach (string obstacle in new[] { "Barrel", "bluecontainer", "CarPick2" }) {
			Play ("touch " + obstacle);
			Assert.Equal ("crash", source.clip.name);
			Assert.Equal (0.75f, source.volume);
			Play ("wait 1.1");
			Assert.Equal ("gamePlay", source.clip.name);
		}
		Play ("touch Barrel2");
		Assert.Equal ("gamePlay", source.clip.name);
	}

	[Fact]
	public void WithSoundOffALevelIsSilent ()
	{
		Begin ("sound=0");
		carController car = Level ();
		Play ("touch Barrel");
		Assert.False (Find<AudioSource> ("engine").isPlaying);
		Assert.False (car.cam.audio.isPlaying);
		Assert.False (car.GetComponent<AudioSource> ().isPlaying);
	}

	[Fact]
	public void TouchingTheCityModelReloadsTheLevel ()
	{
		Begin ();
		carController car = Level ("level 05");
		Play ("touch Pixelactive_City_FBX");
		Assert.Equal ("level 05", Scene);
		Assert.NotSame (car, Get<carController> ());
	}

	[Fact]
	public void OldCollisionScriptSetsGravityCrashesAndFinishes ()
	{
		Begin ();
		Play ("load menu", "add CollisionManager", "wait 0.1");
		// Adding the component to the menu scene should set gravity to -80 on its own.
		Assert.Equal (-80, Physics.gravity.y);
		Assert.Contains ("car plays crash once", Play ("touch container7"));
		Assert.Contains ("car plays engine", Play ("call playSound 1"));
		// A second playSound 1 prints nothing, so a sound that is already playing is not
		// restarted.
		Assert.DoesNotContain ("plays", Play ("call playSound 1"));
		Play ("trigger arrow follow");
		Assert.Null (GameObject.Find ("arrow"));
		Assert.Contains ("scene: menu", Play ("trigger finish finish"));
	}

	[Fact]
	public void SoundManagerPlaysItsSourceOnlyWithSoundOn ()
	{
		Begin ();
		Play ("load menu", "add SoundManager", "wait 0.1");
		Assert.True (Find<AudioSource> ("car").isPlaying);
		// Calling Begin again mid-test resets prefs, this time with sound off, so the same setup
		// prints "no sound" and leaves the source silent.
		Begin ("sound=0");
		Assert.Contains ("no sound", Play ("load menu", "add SoundManager", "wait 0.1"));
		Assert.False (Find<AudioSource> ("car").isPlaying);
	}

	[Fact]
	public void AndroidAndIOSMessagesShowTheDialogAndReportYesOnTheDevicesAnswer ()
	{
		Begin ();
		// Answer 0 is expected to report YES for the Android popup and remove it; answer 1 does
		// the same for the iOS popup.
		string output = Play ("popup android Saved Progress kept", "popup ios Rate Like it?", "call onPopUpCallBack 0");
		Assert.Contains ("dialog: Saved: Progress kept [Ok]", output);
		Assert.Contains ("dialog: Rate: Like it? [Ok]", output);
		Assert.Contains ("popup AndroidPopUp: YES", output);
		Assert.Null (GameObject.Find ("AndroidPopUp"));
		Assert.Contains ("popup IOSPopUp: YES", Play ("call onPopUpCallBack 1"));
		Assert.Null (GameObject.Find ("IOSPopUp"));
	}

	[Fact]
	public void WP8DialogReportsYesOnOkAndNoOnCancelAndWP8MessageReportsYes ()
	{
		Begin ();
		// OK reports YES and cancel reports NO for the dialog, and both dialog objects are
		// destroyed after answering.
		Assert.Contains ("popup WP8Dialog: YES", Play ("popup wp8dialog Quit Leave?", "call OnOkDel"));
		Assert.Contains ("popup WP8Dialog: NO", Play ("popup wp8dialog Quit Leave?", "call OnCancelDel"));
		Assert.Contains ("popup WP8Message: YES", Play ("popup wp8message Done Saved", "call onPopUpCallBack"));
		Assert.Null (GameObject.Find ("WP8Message"));
		Assert.Null (GameObject.Find ("WP8Dialog"));
	}
}
