/*
 * Places dirt and smoke particle emitters at the points where the bike's front and rear wheels
 * touch the ground, and picks their look from the track zone a wheel is in. Awake caches the two
 * wheel colliders, OnEnable subscribes the collision handlers, Init finds each wheel's
 * "entity_trigger" child and subscribes the zone handlers, and SetData builds four particle pools
 * from a LocationRecord. All event wiring and pool work happens only while
 * SettingsManager.data.GetHD() is true. SetData must run before any collision or zone event
 * arrives, because the handlers read the pools and index particleSettings.
 */
using System.Collections.Generic;
using UnityEngine;

public class BikeDirtBehaviour : MonoBehaviour, IDirtBehaviour
{
    /// <summary>
    /// One zone value is shared by both wheels, so the latest zone event from either wheel decides
    /// the settings for the next switch of either wheel's pools.
    /// </summary>
    TrackZoneType trackZoneType;
    public Transform WheelRearTransform;
    public Transform WheelFrontTransform;
    BikeWheelCollider _wheelColliderFront;
    BikeWheelCollider _wheelColliderRear;

    ParticlePool smokeFrontPool;
    ParticlePool smokeRearPool;
    ParticlePool dirtRearPool;
    ParticlePool dirtFrontPool;

    /// <summary>
    /// Starts empty and is replaced by locationRecord.TrackZones in SetData; it is indexed by
    /// (int)trackZoneType, so list positions must line up with the enum values.
    /// </summary>
    List<ParticleSettingsForTrackZones> particleSettings = new List<ParticleSettingsForTrackZones>();

    BikeWheelEntityTrigger frontWheelEntityTrigger;
    BikeWheelEntityTrigger rearWheelEntityTrigger;

    /// <summary>
    /// Lets Init do Awake's collider lookups itself when Init is called before Unity has run Awake.
    /// </summary>
    bool _initialised;

    public void Init()
    {
        if (!_initialised)
        {
            Awake();
        }

        // Transform.Find looks only at direct children named "entity_trigger"; if either wheel
        // lacks one, Find returns null and the GetComponent call throws.
        frontWheelEntityTrigger = WheelFrontTransform.Find("entity_trigger").GetComponent<BikeWheelEntityTrigger>();
        rearWheelEntityTrigger = WheelRearTransform.Find("entity_trigger").GetComponent<BikeWheelEntityTrigger>();

        if (SettingsManager.data.GetHD())
        {
            frontWheelEntityTrigger.OffroadZoneEntered += HandleFrontOffroadZoneEntered;
            frontWheelEntityTrigger.OffroadZoneExited += HandleFrontOffroadZoneExited;

            rearWheelEntityTrigger.OffroadZoneEntered += HandleRearOffroadZoneEntered;
            rearWheelEntityTrigger.OffroadZoneExited += HandleRearOffroadZoneExited;
        }
    }

    void Awake()
    {
        _wheelColliderFront = WheelFrontTransform.GetComponent<BikeWheelCollider>();
        _wheelColliderRear = WheelRearTransform.GetComponent<BikeWheelCollider>();

        _initialised = true;
    }

    /// <summary>
    /// Unity runs Awake before OnEnable, so both wheel colliders are cached before they are
    /// subscribed to here.
    /// </summary>
    void OnEnable()
    {
        if (SettingsManager.data.GetHD())
        {
            _wheelColliderFront.collisionEntered += HandleFrontCollisionEntered;
            _wheelColliderFront.collisionStayed += HandleFrontCollisionStayed;
            _wheelColliderRear.collisionEntered += HandleRearCollisionEntered;
            _wheelColliderRear.collisionStayed += HandleRearCollisionStayed;
        }

        // After a disable, Init adds the zone handlers that OnDisable removed.
        if (frontWheelEntityTrigger != null)
            Init();
    }

    /// <summary>
    /// Removes exactly the handlers that OnEnable and Init add, and the zone handlers are removed
    /// only if Init has already found the triggers.
    /// </summary>
    void OnDisable()
    {
        if (SettingsManager.data.GetHD())
        {
            _wheelColliderFront.collisionEntered -= HandleFrontCollisionEntered;
            _wheelColliderFront.collisionStayed -= HandleFrontCollisionStayed;
            _wheelColliderRear.collisionEntered -= HandleRearCollisionEntered;
            _wheelColliderRear.collisionStayed -= HandleRearCollisionStayed;

            if (frontWheelEntityTrigger != null)
            {
                frontWheelEntityTrigger.OffroadZoneEntered -= HandleFrontOffroadZoneEntered;
                frontWheelEntityTrigger.OffroadZoneExited -= HandleFrontOffroadZoneExited;
            }

            if (rearWheelEntityTrigger != null)
            {
                rearWheelEntityTrigger.OffroadZoneEntered -= HandleRearOffroadZoneEntered;
                rearWheelEntityTrigger.OffroadZoneExited -= HandleRearOffroadZoneExited;
            }
        }
    }

    /// <summary>
    /// Every pool is parented under the "Smoke" child and starts at its wheel's local position.
    /// With the default pool size of 10, each call instantiates 40 particle objects.
    /// </summary>
    public void SetData(LocationRecord locationRecord)
    {
        if (SettingsManager.data.GetHD())
        {
            var smokeParent = transform.Find("Smoke");


            Vector3 frontWheelOffset = _wheelColliderFront.transform.localPosition;
            Vector3 rearWheelOffset = _wheelColliderRear.transform.localPosition;

            particleSettings = locationRecord.TrackZones;

            // Starting from Default makes the first UpdateParticleSettings call below read the
            // Default entry of the new zone list.
            trackZoneType = TrackZoneType.Default;

            var dirtFrontPrefab = locationRecord.DirtFront;
            dirtFrontPool = new ParticlePool(dirtFrontPrefab, smokeParent, frontWheelOffset);

            var dirtRearPrefab = locationRecord.DirtRear;
            dirtRearPool = new ParticlePool(dirtRearPrefab, smokeParent, rearWheelOffset);

            var smokeFrontPrefab = locationRecord.SmokeFront;
            smokeFrontPool = new ParticlePool(smokeFrontPrefab, smokeParent, frontWheelOffset);

            var smokeRearPrefab = locationRecord.SmokeRear;
            smokeRearPool = new ParticlePool(smokeRearPrefab, smokeParent, rearWheelOffset);

            // Only the rear pools are primed here; the front pools get zone settings on the first
            // front collision or front zone event.
            UpdateParticleSettings(false);
        }
    }

    public void Reset()
    {
        // The pools exist once SetData has run with HD on.
        if (smokeFrontPool == null)
        {
            return;
        }
        smokeFrontPool.Reset();
        smokeRearPool.Reset();
        dirtRearPool.Reset();
        dirtFrontPool.Reset();
    }

    /// <summary>
    /// While contact lasts, the current emitters are only moved and never switched. Contacts with
    /// objects tagged "Ramp" or "Glass" neither move nor switch anything.
    /// </summary>
    void HandleRearCollisionStayed(Collision2D obj)
    {
        if (obj.gameObject.tag == "Ramp" || obj.gameObject.tag == "Glass")
        {
            return;
        }
        // Both rear emitters take the front wheel's world z, the same depth that the front
        // emitters use.
        MoveDirt(dirtRearPool.currentObject.transform, obj.contacts[0].point, _wheelColliderFront.transform.position.z);
        MoveDirt(smokeRearPool.currentObject.transform, obj.contacts[0].point, _wheelColliderFront.transform.position.z);
    }

    /// <summary>
    /// First contact swaps the rear pools to fresh emitters that carry the current zone settings,
    /// then moves them to the contact point.
    /// </summary>
    void HandleRearCollisionEntered(Collision2D obj)
    {
        if (obj.gameObject.tag == "Ramp" || obj.gameObject.tag == "Glass")
        {
            return;
        }

        UpdateParticleSettings(false);
        MoveDirt(dirtRearPool.currentObject.transform, obj.contacts[0].point, _wheelColliderFront.transform.position.z);
        MoveDirt(smokeRearPool.currentObject.transform, obj.contacts[0].point, _wheelColliderFront.transform.position.z);
    }

    void HandleFrontCollisionStayed(Collision2D obj)
    {
        if (obj.gameObject.tag == "Ramp" || obj.gameObject.tag == "Glass")
        {
            return;
        }

        MoveDirt(dirtFrontPool.currentObject.transform, obj.contacts[0].point, _wheelColliderFront.transform.position.z);
        MoveDirt(smokeFrontPool.currentObject.transform, obj.contacts[0].point, _wheelColliderFront.transform.position.z);
    }

    void HandleFrontCollisionEntered(Collision2D obj)
    {
        if (obj.gameObject.tag == "Ramp" || obj.gameObject.tag == "Glass")
        {
            return;
        }

        UpdateParticleSettings(true);
        MoveDirt(dirtFrontPool.currentObject.transform, obj.contacts[0].point, _wheelColliderFront.transform.position.z);
        MoveDirt(smokeFrontPool.currentObject.transform, obj.contacts[0].point, _wheelColliderFront.transform.position.z);
    }

    /// <summary>
    /// Keeps the transform but overwrites x and y with the contact point and z with the given
    /// depth; for example, contact (3.2, -1.5) with z 0.4 puts the emitter at (3.2, -1.5, 0.4).
    /// </summary>
    void MoveDirt(Transform dirt, Vector2 contact, float z)
    {
        Vector3 pos = dirt.position;
        pos.x = contact.x;
        pos.y = contact.y;
        pos.z = z;
        dirt.position = pos;
    }

    /// <summary>
    /// Each zone handler sets the shared zone and then refreshes only its own wheel's pools.
    /// </summary>
    void HandleFrontOffroadZoneEntered(TrackZoneType zoneType)
    {
        trackZoneType = zoneType;
        UpdateParticleSettings(true);
    }

    void HandleFrontOffroadZoneExited()
    {
        trackZoneType = TrackZoneType.Default;
        UpdateParticleSettings(true);
    }

    void HandleRearOffroadZoneEntered(TrackZoneType zoneType)
    {
        trackZoneType = zoneType;
        UpdateParticleSettings(false);
    }

    void HandleRearOffroadZoneExited()
    {
        trackZoneType = TrackZoneType.Default;
        UpdateParticleSettings(false);
    }

    /// <summary>
    /// Reads the dirt and smoke settings for the current zone and calls SetCurrentToNext twice on
    /// each of the wheel's pools. Each call moves a pool's index forward by one, so with 10 objects
    /// a pool at index 0 ends at index 2. Each call also copies the previous emitter's local
    /// position to the new one, so the emitter stays at the last contact point.
    /// </summary>
    void UpdateParticleSettings(bool isFrontWheel = false, bool stopAndClearParticles = true)
    {
        var i = ((int)trackZoneType);
        var dirtSettings = particleSettings[i].dirtSettings;
        var smokeSettings = particleSettings[i].smokeSettings;

        if (isFrontWheel)
        {
            dirtFrontPool.SetCurrentToNext(dirtSettings, isFrontWheel, stopAndClearParticles);
            smokeFrontPool.SetCurrentToNext(smokeSettings, isFrontWheel, stopAndClearParticles);
            dirtFrontPool.SetCurrentToNext(dirtSettings, isFrontWheel, stopAndClearParticles);
            smokeFrontPool.SetCurrentToNext(smokeSettings, isFrontWheel, stopAndClearParticles);
        }
        else
        {
            dirtRearPool.SetCurrentToNext(dirtSettings, isFrontWheel, stopAndClearParticles);
            smokeRearPool.SetCurrentToNext(smokeSettings, isFrontWheel, stopAndClearParticles);
            dirtRearPool.SetCurrentToNext(dirtSettings, isFrontWheel, stopAndClearParticles);
            smokeRearPool.SetCurrentToNext(smokeSettings, isFrontWheel, stopAndClearParticles);
        }
    }

    void HandleRearParticlesRequested(Transform rearL, Transform rearR)
    {
        // do nothing
    }
}
