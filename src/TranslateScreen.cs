/*
 * Passes this object's transform to Lang.TranslateScreen once, when it wakes.
 */
using UnityEngine;

public class TranslateScreen : MonoBehaviour
{
	private void Awake()
	{
		Lang.TranslateScreen(base.transform);
	}
}
