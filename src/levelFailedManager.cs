/*
 * Level-failed screen that shows ads and resets "passed". On retry it swaps to the loading canvas,
 * animates a slider, and after five seconds reloads the level that levelManager recorded.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ChartboostSDK;

public class levelFailedManager : MonoBehaviour {
	
	public Canvas failed;
	public Canvas loading;
	public AudioClip buttonSound;
	public Camera cam;
	public Slider loadingBar;
	public bool levelSelected;
	private int frames;
	// Use this for initialization
	void Start () {
		CBExternal.showInterstitial (CBLocation.Default);
		AdMob.StartAdMob();
		failed.enabled = true;
		loading.enabled = false;
		setUpLoadingBar();

		// Resetting to 1 makes the next completion screen skip the rate prompt, because it only
		// shows on an even count.
		PlayerPrefs.SetInt ("passed", 1);
		
		if (PlayerPrefs.HasKey ("sound") && PlayerPrefs.GetInt ("sound") == 1) {
			audio.Play ();
		} else {
			audio.Stop();
		}
	}
	
	void setUpLoadingBar(){
		frames=0;
		loadingBar.value = 0;
		levelSelected = false;
	}

	// Update is called once per frame
	void Update () {
		if (levelSelected) {
			print(loadingBar.value);
			// Adds 30 every 100 frames once retry is pressed; frames counts from Start, so the
			// first step lands on the next multiple of 100.
			if((frames%100)==0){
				loadingBar.value += 30;
			}
		}
		frames++;
	}


	public void mainMenu(){
		playButtonSound ();
		Application.LoadLevel ("main menu");
	}
	
	public void retry(){
		levelSelected = true;
		playButtonSound ();
		startLoading();
		StartCoroutine (reloadLevel ());
	}
	
	IEnumerator reloadLevel() {
		yield return new WaitForSeconds (5);
		levelManager.changeToPreviousLvl();
	}

	void startLoading(){
		failed.enabled = false;
		loading.enabled = true;
	}
	void playButtonSound(){
		if (PlayerPrefs.HasKey ("sound") && PlayerPrefs.GetInt ("sound") == 1) {
			AudioSource.PlayClipAtPoint (buttonSound, cam.transform.position);
		}
	}

	public void showGameOverAd(){
		CBExternal.showInterstitial (CBLocation.Default);
	}
}
