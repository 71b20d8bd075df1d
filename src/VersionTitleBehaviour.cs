/*
 * On Start, fills the attached Text with the application version, device model and operating
 * system, formatted as "Version: …, Device: …, OS: …".
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class VersionTitleBehaviour : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		GetComponent<Text>().text = GenerateVersionString();
	}

    private static string GenerateVersionString()
    {
        StringBuilder s = new StringBuilder();
        s.Append("Version: ");
        s.Append(Application.version);
        s.Append(", Device: ");
        s.Append(SystemInfo.deviceModel);
        s.Append(", OS: ");
        s.Append(SystemInfo.operatingSystem);
        return s.ToString();
    }
}
