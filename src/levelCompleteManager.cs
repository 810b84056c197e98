/*
 * Level-complete screen that shows the saved score and ads, and sends the next button to one of
 * two level-selection scenes. It counts completions in "passed" to decide when to show the rate
 * prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelCompleteManager : MonoBehaviour {

	public AudioClip buttonSound;
	public Camera cam;

	public Text score;
	public GameObject rateUs;
	// Use this for initialization
	void Start () {
		rateUs.SetActive (false);
		HZInterstitialAd.show("menu");
		AdMob.StartAdMob();
		if (PlayerPrefs.HasKey ("sound") && PlayerPrefs.GetInt ("sound") == 1) {
			audio.Play ();
		} else {
			audio.Stop();
		}
		int newScore = PlayerPrefs.GetInt ("score");
		score.text = "SCORE: " + newScore;

		// The prompt uses the count read before incrementing. A stored 0 shows it and stores 1,
		// while a stored 1 skips it and stores 2.
		int passed = PlayerPrefs.GetInt ("passed");
		PlayerPrefs.SetInt ("passed", passed + 1);
		if ((passed % 2) == 0) {
			if(PlayerPrefs.GetInt ("rate")==1){
				rateUs.SetActive(true);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void next(){
		playButtonSound ();
		// Finishing level 10 sets "level 11" to 1, which switches to the second selection scene.
		if (PlayerPrefs.HasKey ("level 11")) {
			if (PlayerPrefs.GetInt ("level 11") == 1) {
				Application.LoadLevel ("level selection 1");
			} else {
				Application.LoadLevel ("level selection");
			}
		} else {
			Application.LoadLevel ("level selection");
		}
	}

	void playButtonSound(){
		if (PlayerPrefs.HasKey ("sound") && PlayerPrefs.GetInt ("sound") == 1) {
			AudioSource.PlayClipAtPoint (buttonSound, cam.transform.position);
		}
	}

	public void showLevelCompleteAd(){
		HZInterstitialAd.show("menu");
	}
}
