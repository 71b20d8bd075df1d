/// <summary>
/// The customization rows in panel order; DECAL must stay 0 (VisualCustomizeRowBehaviour tests it).
/// </summary>
public enum VisualRowType
{
    DECAL,
    DECALCOLOR,
    RIMTYPE,
    RIMCOLOR,
    BODYCOLOR
}
