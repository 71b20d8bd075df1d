/*
 * Runs a crash sequence from overlay animation codes: two codes toggle the main camera's glitch
 * effect, and the last one returns to the pre-game screen and resets the game.
 */
using UnityEngine;
// ReSharper disable Unity.PerformanceCriticalCodeInvocation

public class CrashBehaviour : MonoBehaviour
{
    [SerializeField]
    private CrashOverlayBehaviour crashOverlay;
    
    private GlitchEffect _glitchEffect;
    
    private void Awake()
    {
        // Needs a camera tagged main that carries GlitchEffect, or the toggle cases will fail.
        _glitchEffect = Camera.main.GetComponent<GlitchEffect>();
    }
    
    private void OnEnable()
    {
        crashOverlay.AnimationEventTriggered += HandleAnimationEventTriggered;
    }
    
    private void HandleAnimationEventTriggered(int animationState)
    {
        // Codes other than 0, 1 and 2 are ignored.
        switch (animationState)
        {
            case 0:
                _glitchEffect.enabled = false;
                break;
            case 1:
                _glitchEffect.enabled = true;
                break;
            case 2:
                SequenceCompleted();
                break;
        }
    }
    
    private void SequenceCompleted()
    {
        UIManager.SwitchScreen(GameScreenType.PreGame, null);
        GameManager.ExecuteCommand(GameCommand.Reset);
    }
}
