/*
 * On Start, including in edit mode, copies the inspector version strings into the static fields V
 * and VMP.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GameVersionManager : MonoBehaviour 
{
	public string Version;
	public string VersionMP;
	public static string V = string.Empty;
	public static string VMP = string.Empty;
	
	void Start()
	{
		V = Version;
		VMP = VersionMP;
	}
}
