/*
 * Shrinks a target transform on pointer press and restores it on release, using short DOTween
 * sequences. Each handler kills a still-playing sequence before starting its own, so a quick
 * release stops the shrink before the grow begins.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using DG.Tweening;

public class ButtonPressAnimation : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	Sequence sequence;
	public Transform target;
    [SerializeField]
    bool ignoreDefaultScale;

	public float speed = 0.025f;
	public float scaleFactorSmall = 0.92f;
	public float scaleFactorRegular = 1;

	void Awake() {
		if (target == null) {
			// Defaults to this object's own transform.
			target = transform;
		}
	}

	public void OnPointerDown(PointerEventData eventData) {
		if (sequence != null && sequence.IsPlaying()) {
			sequence.Kill ();
		}
		sequence = DOTween.Sequence();
		// Z keeps the regular factor, so only X and Y shrink, e.g. to 0.92 over 0.025 seconds.
		sequence.Append(target.DOScale(new Vector3(scaleFactorSmall,scaleFactorSmall,scaleFactorRegular), speed));
	}

	public void OnPointerUp(PointerEventData eventData) {
		if (sequence != null && sequence.IsPlaying()) {
			sequence.Kill ();
		}
		sequence = DOTween.Sequence();
		sequence.Append(target.DOScale(Vector3.one*scaleFactorRegular, speed));
	}

	void OnDisable() {
		if (sequence != null) {
			sequence.Kill ();
		}
	}

	void OnEnable() {
        if (!ignoreDefaultScale) {
            // Resets the scale because OnDisable can kill a tween that left the target shrunk.
            target.localScale = Vector3.one * scaleFactorRegular;
        }
	}
}
