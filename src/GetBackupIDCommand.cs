/*
 * Queries the BackupID plugin and reports either an encrypted advertising ID or the reason it
 * could not get one. SetCallbacks must be called before Execute. Each callback is cleared after it
 * fires, so it runs at most once per SetCallbacks call.
 */
using System;

public class GetBackupIDCommand : ICommand
{
    private Action<string> _successCallback;
    private Action<ADIDState> _failureCallback;
    
    public void Execute()
    {
        // The checks run in order: platform initialised, ad tracking enabled, then a non-empty ID.
        // The first check that fails reports its state and stops the chain.
        var isInitialised = jalnemex.BackupID.isPlatformInitialised();
        if (!isInitialised)
        {
            FailedToFetch(ADIDState.NotInitialised);
            return;
        }
        
        var isAdTrackingEnabled = jalnemex.BackupID.checkAdTrackingEnabled();
        if (!isAdTrackingEnabled)
        {
            FailedToFetch(ADIDState.AdTrackinDisabled);
            return;
        }

        var dadid = jalnemex.BackupID.getADID();
        // Only an exactly empty string counts as Empty here.
        if (dadid == string.Empty)
        {
            FailedToFetch(ADIDState.Empty);
            return;
        }
        
        Fetched(dadid);
    }
    
    private void Fetched(string deviceADID)
    {
        if (_successCallback == null)
        {
            return;
        }
        
        const string key = "ADID_KEY_PLACEHOLDER";
        var encryptMe = deviceADID + key;
        deviceADID = Utils.EncryptString(encryptMe);
        _successCallback(deviceADID);
        _successCallback = null;
    }

    private void FailedToFetch(ADIDState adidState)
    {
        if (_failureCallback == null)
        {
            return;
        }
        
        _failureCallback(adidState);
        _failureCallback = null;
    }
    
    public void SetCallbacks(Action<string> successCallback, Action<ADIDState> failureCallback)
    {
        _successCallback = successCallback;
        _failureCallback = failureCallback;
    }
}
