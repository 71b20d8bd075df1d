// Stand-in for the Android advertising-ID plug-in (Java class com.talvivel.talviveladid.TalviVelADID), reached through AndroidJavaClass.
using System;

namespace AndroidStandIns
{
    internal static class TalviVelADID
    {
        static readonly string Id = Guid.NewGuid().ToString();   // one advertising ID per run
        static bool _initialised, _adTracking = true;
        static string _id = Id;

        public static void Setup(UnityEngine.AndroidJavaObject activity) => _initialised = true;
        public static bool HasInitialised() => _initialised;
        public static bool CheckAdTrackingEnabled() => _adTracking;
        public static string GetADID() => _id;

        internal static void Set(bool initialised, bool adTracking, string id) { _initialised = initialised; _adTracking = adTracking; _id = id; }
        internal static void Reset() { _initialised = false; _adTracking = true; _id = Id; }
    }
}
