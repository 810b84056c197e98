/*
 * Stores a popup title and message as public fields, nothing more.
 */
using UnityEngine;


public class BaseWP8Popup : MonoBehaviour {
	
	
	public string title;
	public string message;
}
