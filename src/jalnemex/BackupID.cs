using UnityEngine;

namespace jalnemex
{
	/// <summary>
	/// Reads the advertising ID through an Android Java plugin. All state is static and the plugin
	/// class stays null until Init, so Init must run before any other call.
	/// </summary>
	public class BackupID : MonoBehaviour
	{
	    public static BackupID instance;
	    private static string ADID = string.Empty;
	    private static bool isInitialised = false;
	    private static bool isAdTrackingEnabled = true;
	    
	    private static AndroidJavaClass unityPlayerClass;
	    private static AndroidJavaClass adidPluginClass;
	    private static AndroidJavaObject unityActivity;
	    
	    void Start()
	    {
	        instance = this;
	    }
	    
	    /// <summary>
	    /// Initialises the platform OS.
	    /// 
	    /// Android: Sets up this class so it's ready to communicate with Google Play Services plugin.
	    /// 
	    /// </summary>
		public static void Init()
	    {
	        platformSetup();
	    }

	    /// <summary>
	    /// Gets the ADID from the device OS.
	    /// Must be attached to an active MonoBehaviour that calls Init() first before calling getADID()
	    /// </summary>
	    public static string getADID()
	    {
	        // Refreshes the flag from the plugin before warning; the ADID is still requested when
	        // not initialised.
	        platformCheckIfInitialised();
	        
	        if (!isInitialised)
	        {
	            Utils.LogWarning("ADID: WARNING - Google Play Services hasn't finished initialising so ADID will be empty!", false);
	        }
	        
	        platformGetADID();
	        return ADID;
	    }

	    /// <summary>
	    /// Checks to see if the operating system has ad tracking enabled.
	    /// Must be attached to an active MonoBehaviour that calls Init() first before calling checkAdTrackingEnabled()
	    /// </summary>	
	    public static bool checkAdTrackingEnabled()
	    {
	        platformCheckAdTrackingEnabled();
	        return isAdTrackingEnabled;
	    }
	    
	    /// <summary>
	    /// Checks to see if the platform has finished initialising i.e. You can safely call getADID and get a value returned.
	    /// Use this for situations like using either deviceADID or backupADID if the adid has failed to return a value.
	    /// </summary>	
	    public static bool isPlatformInitialised()
	    {
	        platformCheckIfInitialised();
	        return isInitialised;
	    }
	    
	    #region platformMethods
	    
	    /// <summary>
	    /// Gets the current Unity activity and hands it to the plugin's Setup.
	    /// </summary>
	    static private void platformSetup()
	    {
	        Utils.Log("Starting DeviceADID platform setup", Utils.LogType.DEBUG, false);
	        unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	        unityActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
	        
	        adidPluginClass = new AndroidJavaClass("com.talvivel.talviveladid.TalviVelADID");
	        adidPluginClass.CallStatic("Setup", unityActivity);
	        Utils.Log("unity - DeviceADID platform setup OK", Utils.LogType.DEBUG, false);
	    }
	    
	    /// <summary>
	    /// Each platform call asks the plugin again; the static fields only keep the last answer.
	    /// </summary>
	    static private void platformGetADID()
	    {
	        ADID = adidPluginClass.CallStatic<string>("GetADID");
	    }
	    
	    static private void platformCheckAdTrackingEnabled()
	    {
	        isAdTrackingEnabled = adidPluginClass.CallStatic<bool>("CheckAdTrackingEnabled");
	    }
	    
	    static private void platformCheckIfInitialised()
	    {
	        isInitialised = adidPluginClass.CallStatic<bool>("HasInitialised");
	    }
	    #endregion
	}
}
