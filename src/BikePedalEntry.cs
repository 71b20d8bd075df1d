/// <summary>
/// The pedal style of a bike style entry; the garage reads nothing of it yet.
/// </summary>
[System.Serializable]
public class BikePedalEntry
{
}
