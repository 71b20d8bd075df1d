/*
 * Each frame, copies the main camera's x position onto this object and scales its width to match
 * the camera's zoom.
 */
using UnityEngine;

public class FollowMainCamera : MonoBehaviour 
{
	private float cameraSize;

	private Vector3 tmpPosition;
	private Vector3 tmpScale;
	
	void Start()
	{
		cameraSize = 10f;
	}
	
	void Update()
	{
		tmpPosition = transform.position;
		tmpPosition.x = Camera.main.transform.position.x;
		transform.position = tmpPosition;
		
		tmpScale = transform.localScale;
		// This is the ratio to a reference size of 10, so an orthographic size of 20 gives an x
		// scale of 2.
		tmpScale.x = Camera.main.orthographicSize / cameraSize;
		transform.localScale = tmpScale;
	}
}
