using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gives the camera on this object a render texture sized to the
/// screen width, with a height of three quarters of it,
/// and shows it in every active object tagged "RawImage".
/// </summary>
public class RenderTextureDynamicResolution : MonoBehaviour
{
    RenderTexture RT;

    void OnEnable()
    {
        MaybeChange();
    }

    void MaybeChange()
    {
        // Without a Camera on this object it only logs.
        if (GetComponent<Camera>() != null)
        {
            // The camera is detached before the old texture is released, so it never targets a
            // released texture.
            GetComponent<Camera>().targetTexture = null;

            if (RT != null)
            {
                RT.Release();
                Destroy(RT);
            }

            int width = Screen.width;
            // 3/4 of the width: a screen 1080 wide gives 810.
            int height = Mathf.RoundToInt(Screen.width * 0.75f);

            RT = new RenderTexture(width, height, 24);
            

            GetComponent<Camera>().targetTexture = RT;



            GameObject[] rawImages = GameObject.FindGameObjectsWithTag("RawImage");

            for (int i = 0; i< rawImages.Length; i++)
            {
                // FindGameObjectsWithTag returns only active objects, so images activated later
                // keep their earlier texture.
                if(rawImages[i].activeSelf)
                {
                    rawImages[i].GetComponent<RawImage>().texture = null;
                    rawImages[i].GetComponent<RawImage>().texture = RT;
                }
            }

            if (rawImages.Length == 0)
            { Debug.LogError("Hmm, nav neviena \"RawImage\" objekta"); }
        }
        else
        {
            Debug.LogError("Hmm, nav kameras");
        }
    }

    void OnApplicationFocus(bool focus)
    {
        // Rebuilding on regained focus picks up a changed Screen.width.
        if (focus)
            MaybeChange();
    }
}
