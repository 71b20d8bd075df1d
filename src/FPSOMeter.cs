/*
 * Shows the average frames per second in a UI Text on the same object and refreshes it every
 * updateInterval seconds. The value is red below 10, yellow below 30 and green otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSOMeter : MonoBehaviour 
{
	public float updateInterval = 0.5f;
	private float accum;
	private int frames;
	private float timeleft;
	private Text text;
	
	void Start() 
	{
		text = gameObject.GetComponent<Text>();
		if (text == null)
		{
		    Utils.Log("UtilityFramesPerSecond needs a UI Text component!", Utils.LogType.DEBUG, false);
			enabled = false;
			return;
		}
		timeleft = updateInterval;  
	}

	void Update() 
	{
		timeleft -= Time.deltaTime;
		// Adds this frame's rate, scaled by timeScale. With timeScale 0 the frame counts but adds
		// zero.
		accum += Time.timeScale/Time.deltaTime;
		frames = frames + 1;
		if( timeleft <= 0.0 )
		{
			float fps = accum/frames;
			text.text = Mathf.RoundToInt(fps).ToString();
			
			if(fps < 10)
				text.color = Color.red;
			else if(fps < 30)
				text.color = Color.yellow;
			else
				text.color = Color.green;
			
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
