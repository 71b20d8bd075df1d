/// <summary>
/// No members of its own; ResettableBehaviour's Awake and Reset do everything.
/// </summary>
public class PSWater : ResettableBehaviour
{
}
