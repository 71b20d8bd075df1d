/*
 * When enabled, deactivates its GameObject if Restriction doesn't match the build type.
 * OnlyIfDebug hides it in release builds, and OnlyIfNotDebug hides it in debug builds.
 */
using UnityEngine;

public class ShowOnlyInDebugMode : MonoBehaviour
{
	public DebugModeRestrictionType Restriction;

	public void OnEnable()
	{
		if (Restriction == DebugModeRestrictionType.OnlyIfDebug && !Debug.isDebugBuild)
		{
			gameObject.SetActive(false);
		}
		if (Restriction == DebugModeRestrictionType.OnlyIfNotDebug && Debug.isDebugBuild)
		{
			gameObject.SetActive(false);
		}
	}
}
