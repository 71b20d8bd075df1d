/*
 * PixelPerfectCam sets the orthographic size to half the screen height, so one world unit spans
 * one pixel. RndColCam gives the camera a random background colour on Awake.
 */
using UnityEngine;
using System.Security.Cryptography; 

public class PauseEditor : MonoBehaviour
{
	
}

public class Nuttn : MonoBehaviour
{
	
}

public class PixelPerfectCam : MonoBehaviour 
{
	void Awake () 
	{
		GetComponent<Camera>().orthographicSize = Screen.height / 2f;
	}
}

public class RndColCam : MonoBehaviour 
{
	void Awake () 
	{
		GetComponent<Camera>().backgroundColor = new Color(Random.Range(0f,1f), Random.Range(0f,1f), Random.Range(0f,1f));
	}
}
