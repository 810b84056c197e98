/*
 * Each physics step, smoothly moves the camera so the target settles at viewport point (x, y); z
 * is never read.
 */
using UnityEngine;
 
public class CameraFollow : MonoBehaviour {
	public Transform target;
	
	public float x;
	public float y;
	public float z;

	public float dampTime = 0.3f;
	private Vector3 velocity = Vector3.zero;
 
    void FixedUpdate () 
    {
		Vector3 point = camera.WorldToViewportPoint(target.position);
		// Using point.z keeps the target's own depth, so moving the camera by delta puts the
		// target exactly at (x, y), e.g. 0.5, 0.5 centers it.
		Vector3 delta = target.position - camera.ViewportToWorldPoint(new Vector3(x,y,point.z));
		Vector3 destination = transform.position + delta;
		transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
	}
}
