/// <summary>
/// A ResettableBehaviour with no members of its own, reset like any other.
/// </summary>
public class PSPreloadObject : ResettableBehaviour
{
}
