/*
 * Drives a level-selection screen: on start it resets the loading bar, hides lock icons for levels
 * whose PlayerPrefs key "level N" is 1, and plays or stops music from the "sound" key. Clicks
 * arrive at ButtonPressed keyed by button name; an unlocked level swaps the level canvas for the
 * loading canvas, sets levelSelected and starts a coroutine that loads the scene after five
 * seconds. While levelSelected is true, Update raises the loading bar by 30 every 100 frames. The
 * Android back key returns to the main menu at any time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class levelSelectionManager : MonoBehaviour
{
	/// <summary>
	/// Index is level number minus 2 on the first screen (levels 2 to 10) and minus 11 on the
	/// second (levels 11 to 20).
	/// </summary>
	public Image[] lockImages;
	
	public int screen; /* screen = 1 (first 10 levels screen), screen = 2 (second 10 levels screen) */

	/********** Canvas **********/
	public Canvas levels;
	public Canvas loading;

	/********** Sounds **********/
	public AudioClip buttonSound;

	/********** Camera **********/
	public Camera cam;

	/********** Loading bar **********/
	public Slider loadingBar;
	/// <summary>
	/// Advanced by period on each loading-bar step but never read.
	/// </summary>
	private float nextActionTime;
	/// <summary>
	/// Set to 1 in setUpLoadingBar and only ever added to nextActionTime.
	/// </summary>
	private float period;

	public bool levelSelected; /* true when a level is selected */
	/// <summary>
	/// Counts Update calls since the scene started, not since selection: selecting at frame 250
	/// gives the first bar step at frame 300.
	/// </summary>
	private int frames;

	void Start()
	{
		setUpLoadingBar();
		AdMob.StartAdMob();
		
		levels.enabled = true;
		loading.enabled = false;
		setUpAudio();
		setUpLevels();
	}

	private void setUpLoadingBar()
	{
		nextActionTime = 0.0f;
		period = 1f;
		loadingBar.value = 0;
		levelSelected = false;
	}

	private void setUpLevels()
	{
		// Any screen value other than 1 is treated as the second screen.
		if (screen == 1) {
			// Level 1 has no lock image; this loop needs at least 9 entries in lockImages, since
			// level 10 uses index 8.
			for (int i = 2; i <= 10; i++) {
				if (PlayerPrefs.HasKey ("level " + i) && PlayerPrefs.GetInt ("level " + i) == 1) {
					lockImages [i - 2].enabled = false;
				}
			}
		} else {
			// Here lockImages needs at least 10 entries, level 20 using index 9.
			for (int i = 11; i <= 20; i++) {
				if (PlayerPrefs.HasKey ("level " + i) && PlayerPrefs.GetInt ("level " + i) == 1) {
					lockImages [i - 11].enabled = false;
				}
			}
		}
	}

	private void setUpAudio()
	{
		// A missing "sound" key counts as off here, while mainMenuManager writes 1 on first run.
		if (PlayerPrefs.HasKey ("sound") && PlayerPrefs.GetInt ("sound") == 1) {
			this.audio.Play ();
		} 
		else 
		{
			this.audio.Stop ();
		}
	}

	void Update () 
	{ 
		checkForBack ();

		// At 60 frames per second a step comes about every 1.7 s, so roughly three steps of 30 fit
		// in the 5 s wait; how full the bar looks depends on the Slider's maximum set in the
		// scene.
		if (levelSelected && frames % 100 == 0) 
		{
			nextActionTime += period;
			loadingBar.value += 30;
		}
		frames ++;
	}
	
	public void ButtonPressed(Button btn)
	{
		playButtonSound ();
		// Cases match the GameObject name, so renaming a button in the scene leaves it doing
		// nothing beyond the click sound.
		switch (btn.name) {
		// Level1 is always playable and has no unlock check.
		case "Level1":
			startLoading();
			StartCoroutine (loadLevel("level 1"));
			break;
		case "Level2":
			// The unlock key is checked before startLoading, so a locked level only plays the
			// click sound and the screen stays as it is; the scene loaded is not the one matching
			// the button number.
			if (PlayerPrefs.HasKey ("level 2") && PlayerPrefs.GetInt ("level 2") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 01"));
			}
			break;
		case "Level3":
			if (PlayerPrefs.HasKey ("level 3") && PlayerPrefs.GetInt ("level 3") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 1-1"));
			}
			break;
		case "Level4":
			if (PlayerPrefs.HasKey ("level 4") && PlayerPrefs.GetInt ("level 4") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 01-1"));
			}
			break;
		case "Level5":
			if (PlayerPrefs.HasKey ("level 5") && PlayerPrefs.GetInt ("level 5") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 2"));
			}
			break;
		case "Level6":
			if (PlayerPrefs.HasKey ("level 6") && PlayerPrefs.GetInt ("level 6") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 3"));
			}
			break;
		case "Level7":
			if (PlayerPrefs.HasKey ("level 7") && PlayerPrefs.GetInt ("level 7") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 02"));
			}
			break;
		case "Level8":
			if (PlayerPrefs.HasKey ("level 8") && PlayerPrefs.GetInt ("level 8") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 02-1"));
			}
			break;
		case "Level9":
			if (PlayerPrefs.HasKey ("level 9") && PlayerPrefs.GetInt ("level 9") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 03"));
			}
			break;
		case "Level10":
			if (PlayerPrefs.HasKey ("level 10") && PlayerPrefs.GetInt ("level 10") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 03-1"));
			}
			break;
		case "Level11":
			if (PlayerPrefs.HasKey ("level 11") && PlayerPrefs.GetInt ("level 11") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 04"));
			}
			break;
		case "Level12":
			if (PlayerPrefs.HasKey ("level 12") && PlayerPrefs.GetInt ("level 12") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 05"));
			}
			break;
		case "Level13":
			if (PlayerPrefs.HasKey ("level 13") && PlayerPrefs.GetInt ("level 13") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 05-1"));
			}
			break;
		case "Level14":
			if (PlayerPrefs.HasKey ("level 14") && PlayerPrefs.GetInt ("level 14") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 05-2"));
			}
			break;
		case "Level15":
			if (PlayerPrefs.HasKey ("level 15") && PlayerPrefs.GetInt ("level 15") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 06"));
			}
			break;
		case "Level16":
			if (PlayerPrefs.HasKey ("level 16") && PlayerPrefs.GetInt ("level 16") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 07"));
			}
			break;
		case "Level17":
			if (PlayerPrefs.HasKey ("level 17") && PlayerPrefs.GetInt ("level 17") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 07-1"));
			}
			break;
		case "Level18":
			if (PlayerPrefs.HasKey ("level 18") && PlayerPrefs.GetInt ("level 18") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 08"));
			}
			break;
		case "Level19":
			if (PlayerPrefs.HasKey ("level 19") && PlayerPrefs.GetInt ("level 19") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 09"));
			}
			break;
		case "Level20":
			if (PlayerPrefs.HasKey ("level 20") && PlayerPrefs.GetInt ("level 20") == 1) {
				startLoading();
				StartCoroutine (loadLevel("level 10"));
			}
			break;
		case "back":
			Application.LoadLevel ("main menu");
			break;
		case "free roam":
			// free roam loads at once rather than through the coroutine, so the loading canvas
			// shows only until the scene switches.
			startLoading ();
			Application.LoadLevel ("free roam");
			break;
		case "NextButton":
			Application.LoadLevel ("level selection 1");
			break;
		case "BackButton":
			Application.LoadLevel ("level selection");
			break;
		// Both back buttons lead to the first selection screen.
		case "BackButton2":
			Application.LoadLevel ("level selection");
			break;
		}
	}

	private void playButtonSound()
	{
		if (PlayerPrefs.HasKey ("sound") && PlayerPrefs.GetInt ("sound") == 1) {
			AudioSource.PlayClipAtPoint (buttonSound, cam.transform.position);
		}
	}

	private void startLoading()
	{
		levels.enabled = false;
		loading.enabled = true;
		levelSelected = true;
	}

	public void checkForBack()
	{
		// GetKey stays true every frame while the key is held, so the load request repeats until
		// the scene changes.
		if (Application.platform == RuntimePlatform.Android && Input.GetKey (KeyCode.Escape)) {
			Application.LoadLevel("main menu");
		}
	}

	/// <summary>
	/// The five-second wait keeps the loading canvas and bar on screen before the scene switch.
	/// </summary>
	IEnumerator loadLevel(string level)
	{
		yield return new WaitForSeconds (5f);
		Application.LoadLevel (level);
	}
}
