/// <summary>
/// A ResettableBehaviour with nothing added; Reset restores its woken state.
/// </summary>
public class PuddleBehaviour : ResettableBehaviour
{
}
