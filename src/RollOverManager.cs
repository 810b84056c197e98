using UnityEngine;
using System;

public class RollOverManager : MonoBehaviour 
{
	/* Use this for initialization */
	void Start () 
	{
	}
	
	/* Update is called once per frame */
	void Update () 
	{
	}
	
	/// <summary>
	/// Restarts the current stage when the vehicle touches the object with this exact name.
	/// </summary>
	void OnCollisionEnter(Collision other)
	{
		print ("in collision");
		if (other.gameObject.name.Equals ("Pixelactive_City_FBX")) 
		{
			Application.LoadLevel(Application.loadedLevel);
		}
	}
}
