using UnityEngine;

/// <summary>
/// Loops the engine clip at a higher pitch only when sound is enabled.
/// </summary>
public class engineSound : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.HasKey ("sound") && PlayerPrefs.GetInt ("sound") == 1) {
			GetComponent<AudioSource>().volume = 1.0f;
			GetComponent<AudioSource>().pitch=1.2f;
			
			// Has no effect here since Start runs after awake.
			GetComponent<AudioSource>().playOnAwake=true;
			GetComponent<AudioSource>().loop=true;
			GetComponent<AudioSource>().Play();//starts playing the audio clip
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
