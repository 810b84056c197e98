/*
 * Strengthens world gravity at start, plays a crash clip on some collisions, and handles the
 * finish and follow triggers.
 */
using UnityEngine;

public class CollisionManager : MonoBehaviour {

	public AudioClip crash;
	public AudioClip engine;
	public AudioClip engineIdle;

	void Start () {
		Physics.gravity = new Vector3(0.0f, -80.0f, 0.0f);
	}
	
	void Update () {
		
	}


	void OnCollisionEnter(Collision other){

		// The name must be exactly Barrel, while container and CarPick only need to appear
		// somewhere in the name.
		if(other.gameObject.name.Equals("Barrel")||other.gameObject.name.Contains("container")||other.gameObject.name.Contains("CarPick")){
			playSound(0);

		}

		
		
		
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag=="finish"){

			// Leaves for the menu only once no object named arrow remains in the scene.
			if(!GameObject.Find("arrow")){
				Application.LoadLevel("menu");
				Destroy(other.gameObject);
			}
				
		}

		else if(other.gameObject.tag=="follow"){
			Destroy(other.gameObject);
			
			
			
		}

	}

	/// <summary>
	/// An index of 0 plays crash as a one-shot, and 1 assigns engine and plays it only when the
	/// source is idle.
	/// </summary>
	public void playSound(int i){
		if(i==0){
			audio.PlayOneShot(crash);
		}
		if(i==1){
			audio.clip=engine;
			if(!audio.isPlaying){
				audio.Play();
			}
		
		}


	}
}
