/*
 * Relays the 2D collision enter, exit and stay callbacks Unity sends this object to subscribers
 * through matching C# events.
 */
using System;
using UnityEngine;

public class BikeWheelCollider : MonoBehaviour
{
	public event Action<Collision2D> collisionEntered;

	public event Action<Collision2D> collisionExited;

	public event Action<Collision2D> collisionStayed;

	private void OnCollisionEnter2D(Collision2D coll)
	{
		// Each handler skips the call when nobody has subscribed.
		if (this.collisionEntered != null)
		{
			this.collisionEntered(coll);
		}
	}

	private void OnCollisionExit2D(Collision2D coll)
	{
		if (this.collisionExited != null)
		{
			this.collisionExited(coll);
		}
	}

	private void OnCollisionStay2D(Collision2D coll)
	{
		if (this.collisionStayed != null)
		{
			this.collisionStayed(coll);
		}
	}
}
