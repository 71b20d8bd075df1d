/// <summary>
/// Two cases: restricted to debug mode, or to non-debug mode.
/// </summary>
public enum DebugModeRestrictionType
{
    OnlyIfDebug,
    OnlyIfNotDebug
}
