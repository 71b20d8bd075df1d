/// <summary>
/// Only ResettableBehaviour's state capture on Awake and restore on Reset apply.
/// </summary>
public class PSWind : ResettableBehaviour
{
}
