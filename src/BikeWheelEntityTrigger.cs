/*
 * Tracks which trigger colliders a wheel is inside and reports off-road zones. Entering a trigger
 * records its name and tag as the latest contact and raises per-name and per-tag counts; leaving
 * clears the latest contact and lowers the counts, never below zero. Water, mud and rock tags fire
 * the enter and exit actions, and Reset clears the contact and counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BikeWheelEntityTrigger : MonoBehaviour
{
	public Action<TrackZoneType> OffroadZoneEntered;

	public Action OffroadZoneExited;

	public string collName;

	public string collTag;

	private Dictionary<string, int> colliderNames = new Dictionary<string, int>();

	private Dictionary<string, int> colliderTags = new Dictionary<string, int>();

	private Collider2D c2D;

	private void OnTriggerEnter2D(Collider2D coll)
	{
		this.collName = coll.name;
		this.collTag = coll.tag;
		// TryGetValue leaves count at 0 for an unseen key, so a first entry stores 1 and a second
		// entry of the same name stores 2.
		int count = 0;
		this.colliderNames.TryGetValue(coll.name, out count);
		this.colliderNames[coll.name] = count + 1;
		this.colliderTags.TryGetValue(coll.tag, out count);
		this.colliderTags[coll.tag] = count + 1;
		switch (coll.tag)
		{
		case "Finish":
		case "PreFinishZone":
		case "PreKickZone":
			break;
		case "WaterZone":
			if (this.OffroadZoneEntered != null)
			{
				this.OffroadZoneEntered(TrackZoneType.Water);
			}
			break;
		case "MudZone":
			if (this.OffroadZoneEntered != null)
			{
				this.OffroadZoneEntered(TrackZoneType.Mud);
			}
			break;
		case "RockZone":
			if (this.OffroadZoneEntered != null)
			{
				this.OffroadZoneEntered(TrackZoneType.Rocks);
			}
			break;
		}
	}

	private void OnTriggerExit2D(Collider2D coll)
	{
		this.collName = string.Empty;
		this.collTag = string.Empty;
		int count = 0;
		this.colliderNames.TryGetValue(coll.name, out count);
		// An exit with no recorded entry stores 0 instead of going to -1.
		if (count <= 0)
		{
			this.colliderNames[coll.name] = 0;
		}
		else
		{
			this.colliderNames[coll.name] = count - 1;
		}
		this.colliderTags.TryGetValue(coll.tag, out count);
		if (count <= 0)
		{
			this.colliderTags[coll.tag] = 0;
		}
		else
		{
			this.colliderTags[coll.tag] = count - 1;
		}
		switch (coll.tag)
		{
		case "WaterZone":
		case "MudZone":
		case "RockZone":
			if (this.OffroadZoneExited != null)
			{
				this.OffroadZoneExited();
			}
			break;
		}
	}

	private void Awake()
	{
		this.c2D = base.GetComponent<Collider2D>();
	}

	private void Update()
	{
		// Clears the tracking once the collider is disabled while a contact is still recorded.
		if (!this.c2D.enabled && this.collName != string.Empty)
		{
			print("script was removed");
			this.Reset();
		}
	}

	public void Reset()
	{
		this.collName = string.Empty;
		this.collTag = string.Empty;
		this.colliderNames.Clear();
		this.colliderTags.Clear();
	}
}
