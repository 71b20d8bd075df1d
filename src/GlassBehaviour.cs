/// <summary>
/// Adds no members; all its behaviour comes from ResettableBehaviour.
/// </summary>
public class GlassBehaviour : ResettableBehaviour
{
}
