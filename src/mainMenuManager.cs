/*
 * Runs the main menu: restores the sound setting from PlayerPrefs, defaulting it to on, starts ads
 * and shows an interstitial, and handles buttons for play, sound toggle, rating, instructions and
 * an exit dialog. The "sound" key written here is read by the other menu scripts, and "level 11"
 * decides which level-selection screen play opens. The Android back key swaps the menu canvas for
 * the exit canvas, which exitYes or exitNo then resolves.
 */
using UnityEngine;
using UnityEngine.UI;

public class mainMenuManager : MonoBehaviour
{
	private bool isSound;
	public new AudioSource audio;
	public Image soundOff;
	public Image soundOn;
	public AudioClip music;
	public AudioClip buttonSound;
	public Camera cam;

	public Canvas menu;
	public Canvas exit;

	private bool AdMobDisplayed = false;
	
	/* Use this for initialization */
	void Start ()
	{
		menu.enabled = true;
		exit.enabled = false;
		initiateSoundPrefs();
		startAdMob ();

		PlayerPrefs.SetInt ("rate", 1);
	}

	private void startAdMob()
	{
		AdNetwork.loadAdNetwork ();
		AdMob.StartAdMob ();
		AdMob.showInterstitial ();
		PlayerPrefs.SetInt ("passed", 0);
	}

	/* Update is called once per frame */
	void Update ()
	{
		checkForBack ();
	}

	public void checkForBack()
	{
		if (Application.platform == RuntimePlatform.Android && Input.GetKey (KeyCode.Escape)) {
			menu.enabled = false;
			exit.enabled = true;
		}
	}

	public void play()
	{
		playButtonSound ();
		// With level 11 unlocked, play opens the second screen (levels 11 to 20).
		if (PlayerPrefs.HasKey("level 11"))
		{
			if (PlayerPrefs.GetInt ("level 11") == 1) {
				Application.LoadLevel ("level selection 1");
			} else {
				Application.LoadLevel ("level selection");
			}
		}
		else
		{
			Application.LoadLevel ("level selection");
		}
	}
	
	public void toggleSound()
	{
		if (isSound) {
			isSound = false;
			soundOn.enabled = false;
			soundOff.enabled = true;
			this.audio.Stop();
			PlayerPrefs.SetInt ("sound", 0);
		} else {
			// This click plays only if "sound" was already 1 while isSound was false; the call
			// after SetInt always plays.
			playButtonSound();
			isSound = true;
			soundOn.enabled = true;
			soundOff.enabled = false;
			this.audio.Play();
			PlayerPrefs.SetInt ("sound", 1);
			playButtonSound();
		}
	}

	public void rateUs()
	{
		playButtonSound ();
		Application.OpenURL ("market://details?id=YOUR_APP_ID");
	}

	public void instructions()
	{
		playButtonSound ();
		Application.LoadLevel ("instructions");
	}
	
	private void playButtonSound()
	{
		if (PlayerPrefs.HasKey ("sound") && PlayerPrefs.GetInt ("sound") == 1) {
			AudioSource.PlayClipAtPoint(buttonSound, cam.transform.position);
		}
	}
	
	private void initiateSoundPrefs()
	{
		if (PlayerPrefs.HasKey ("sound")) {
			if (PlayerPrefs.GetInt ("sound") == 1) {
				soundOn.enabled = true;
				soundOff.enabled = false;
				isSound = true;
				this.audio.Play ();
			} else if (PlayerPrefs.GetInt ("sound") == 0) {
				soundOn.enabled = false;
				soundOff.enabled = true;
				isSound = false;
				this.audio.Stop();
			}
		} 
		else 
		{
			// First run defaults sound to on; icons are left as set in the scene.
			PlayerPrefs.SetInt ("sound", 1);
			isSound = true;
			this.audio.Play ();		
		}
	}

	public void exitYes()
	{
		Application.Quit ();
	}

	public void exitNo()
	{
		menu.enabled = true;
		exit.enabled = false;
	}
}
