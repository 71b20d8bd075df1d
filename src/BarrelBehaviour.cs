/// <summary>
/// A resettable level object that adds nothing to ResettableBehaviour.
/// </summary>
public class BarrelBehaviour : ResettableBehaviour
{
}
