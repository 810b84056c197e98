/*
 * On start, plays the attached audio only if the stored sound preference equals 1, and otherwise
 * stops it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	private void Start () {
		print("sound manager");
		setUpAudio();
	}
	
	private void setUpAudio () {
		if (PlayerPrefs.HasKey("sound") && PlayerPrefs.GetInt("sound")==1){
			audio.Play();

		}
		else{
			print("no sound");
			audio.Stop();
		}
	}
}
