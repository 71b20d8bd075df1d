/*
 * Exposes a static TutorialData instance; that class has only static members and constants.
 */
using UnityEngine;

public class TutorialManager
{
	public static TutorialData data = new TutorialData();
}
