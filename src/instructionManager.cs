/*
 * Instruction screen that starts the banner ad and plays or stops this object's audio from the
 * saved "sound" setting. It returns to the main menu from its back button or the Android back key.
 */
using UnityEngine;

public class instructionManager : MonoBehaviour {
	public AudioClip buttonSound;
	public Camera cam;
	// Use this for initialization
	void Start () {
		AdMob.StartAdMob();
		if (PlayerPrefs.HasKey ("sound") && PlayerPrefs.GetInt ("sound") == 1) {
			audio.Play ();
		} else {
			audio.Stop();
		}
	}
	
	// Update is called once per frame
	void Update () {
		checkForBack ();
	}

	public void backButton(){
		playButtonSound ();
		Application.LoadLevel("main menu");
	}

	public void nextButton(){

	}

	void playButtonSound(){
		if (PlayerPrefs.HasKey ("sound") && PlayerPrefs.GetInt ("sound") == 1) {
			AudioSource.PlayClipAtPoint (buttonSound, cam.transform.position);
		}
	}

	public void checkForBack(){
		// Escape is the Android back key, so this check only acts on Android and fires on every
		// frame the key is held.
		if (Application.platform == 	RuntimePlatform.Android && Input.GetKey(KeyCode.Escape)) {
			Application.LoadLevel("main menu");
		}
	}
}
