/// <summary>
/// Adds nothing to ResettableBehaviour, so a restart restores it as it woke.
/// </summary>
public class PSBirdZone : ResettableBehaviour
{
}
