using UnityEngine;
using UnityEngine.SceneManagement;

public class FakeSplashScreen : MonoBehaviour 
{
	//use-be testing for the time it needs till the game is loaded into ram and show the fake splash for at least this much frames+1
	//wastes some time for nothing so dont use in release version
	private bool go = false;
	private int timeToWasteWithFakeSplashScreen = 1;

	//load this scene next
	private string nextScene = "MainOneAtATime";
	private string nextSceneAlternative = "Main";
	
	void Update()
	{
		// With the value 1, loading starts once the frame counter passes 1.
		if(Time.frameCount > timeToWasteWithFakeSplashScreen) //waste some time with this fake splashscreen!!
		{
			if(!go)
			{
				// go makes the load run once, since Update keeps firing until the scene changes.
				go = true;
				SceneManager.LoadScene(nextScene);
				// In debug builds "Main" is requested after "MainOneAtATime".
				if(Debug.isDebugBuild)
				{
					SceneManager.LoadScene(nextSceneAlternative);
				}
			}
		}
	}
}
