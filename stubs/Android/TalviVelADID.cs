// Stand-in for the Android advertising-ID plug-in (Java class com.talvivel.talviveladid.TalviVelADID), reached through AndroidJavaClass.
using System;

namespace AndroidStandIns
{
    internal static class TalviVelADID
    {
        static readonly string Id = Guid.NewGuid().ToString();   // one advertising ID per run
        static bool _initialised;

        public static void Setup(UnityEngine.AndroidJavaObject activity) => _initialised = true;
        public static bool HasInitialised() => _initialised;
        public static bool CheckAdTrackingEnabled() => true;
        public static string GetADID() => Id;

        internal static void Reset() => _initialised = false;
    }
}
