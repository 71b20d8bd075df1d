using UnityEngine;

/// <summary>
/// The finish line (tag "FinishLine"). A racer's finish animation is the child named after its
/// FinishLineRacerType, shown when the racer nears the line and hidden again by Reset.
/// </summary>
public class FinishLineBehaviour : ResettableBehaviour
{
    public void StartFinishAnimationForPlayer(FinishLineRacerType racerType)
    {
        var animation = transform.Find(racerType.ToString());
        if (animation != null)
            animation.gameObject.SetActive(true);
    }
}
