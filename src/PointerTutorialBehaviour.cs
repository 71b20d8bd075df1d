/*
 * Pulses a UI rect in a loop. It shrinks by 0.6 more each frame until its height drops to the
 * starting height divided by 1.2, then grows 0.2 per frame back to the starting height, and then
 * repeats.
 */
using UnityEngine;

public class PointerTutorialBehaviour : MonoBehaviour
{
	private RectTransform pointer;

	private float pointerStartWidth;

	private float pointerStartHeight;

	private float scalingAmount;

	private bool flip = true;

	private void Awake()
	{
		pointer = base.transform as RectTransform;
		// Both baselines are 20 units larger than the rect measured at wake-up.
		pointerStartWidth = pointer.rect.width + 20f;
		pointerStartHeight = pointer.rect.height + 20f;
	}

	private void Update()
	{
		if (flip)
		{
			Rect rect = pointer.rect;
			// Example: a baseline height of 120 stops shrinking once the height is 100 or less.
			if (rect.height > pointerStartHeight / 1.2f)
			{
				scalingAmount += 0.6f;
				pointer.sizeDelta = new Vector2(pointerStartWidth - scalingAmount, pointerStartHeight - scalingAmount);
			}
			else
			{
				scalingAmount = 0f;
				flip = false;
			}
		}
		else if (pointer.rect.height < pointerStartHeight)
		{
			pointer.sizeDelta = new Vector2(pointer.sizeDelta.x + 0.2f, pointer.sizeDelta.y + 0.2f);
		}
		else
		{
			flip = true;
		}
	}
}
