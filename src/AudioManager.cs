/*
 * Only holds three Inspector-assigned audio clips; it has no behaviour.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public AudioClip crash;
	public AudioClip engine;
	public AudioClip engineIdle;

	
	
}
