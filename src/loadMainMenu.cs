using UnityEngine;

/// <summary>
/// Sets the rate flag before going to the main menu, so the rate prompt can show later.
/// </summary>
public class loadMainMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
		PlayerPrefs.SetInt ("rate", 1);
		Application.LoadLevel("main menu");
	}
}
