/*
 * Builds and owns one player's vehicle object and effects object. Apply rebuilds the vehicle
 * through the factory delegate when the profile marks its instance dirty. When effects are
 * requested, it creates the effects object once per built vehicle. It then binds a MotionFollower
 * on the vehicle root and resets the controller. Activate and Deactivate toggle the two roots and
 * register or unregister the follower with the play camera, so Apply must run first.
 */
using System;
using UnityEngine;


public class VehicleVisualController : ISpawnSource
{
    // Constructor
    public VehicleVisualController(PrefabFactory vehicleFactory, TransformSpawner effectsSpawner)
    {
        m_vehicleFactory = vehicleFactory;
        m_effectsSpawner = effectsSpawner;
    }


    // properties
    public IVehicleComponent State => m_controller;
    public Transform ActiveRoot => m_vehicleRoot;
    public Transform InactiveRoot => m_effectsRoot;
    public StaminaInfo Stamina { get; private set; }

    // methods
    public void Apply(bool withEffects, PlayerProfile profile, bool isLocked)
    {
        // instantiate vehicle in dirty state, whether first time or due to settings changes
        if (profile.Customization.IsInstanceDirty)
        {
            m_effectsPending = true;
            Clear(); // first clear (to kill coroutines, etc.), then create anew
            CreateVehicle(profile);
            profile.Customization.ClearInstanceDirty();
        }

        // instantiate boosters/trail only once
        if (m_effectsPending && withEffects)
        {
            // Effects stay pending after an Apply without effects, so a later Apply with
            // withEffects true still creates them.
            CreateEffects();
        }

        // The follower is fetched once per built vehicle; Clear nulls it so that a rebuild fetches
        // it from the new root.
        if (m_follower == null)
        {
            m_follower = Extensions.GetComponent<MotionFollower>(m_vehicleRoot.gameObject, true);
        }

        // Binding runs on every Apply, so a change in isLocked takes effect without a rebuild.
        m_follower.Bind(m_controller as IVehicleKinematics, m_controller as IVehicleInfo, isLocked);
        m_controller.Reset();
    }

    public void Activate()
    {
        if (ActiveRoot != null)
            ActiveRoot.gameObject.SetActive(true);
        // Activating shows the vehicle and hides the effects root; deactivating hides both.
        if (InactiveRoot != null)
            InactiveRoot.gameObject.SetActive(false);

        m_follower.SetRegistered(true);
    }

    public void Deactivate()
    {
        if (ActiveRoot != null)
            ActiveRoot.gameObject.SetActive(false);
        if (InactiveRoot != null)
            InactiveRoot.gameObject.SetActive(false);

        m_follower.SetRegistered(false);
    }

    private void CreateVehicle(PlayerProfile profile)
    {
        var instance = m_vehicleFactory(profile);

        m_vehicleRoot = instance.transform;
        Stamina = m_vehicleRoot.GetComponent<StaminaInfo>();
        m_controller = instance.GetComponent<IVehicleController>();
    }

    private void CreateEffects()
    {
        // The spawner receives the vehicle root, and the returned object's transform becomes the
        // effects root.
        var instance = m_effectsSpawner(ActiveRoot);
        m_effectsRoot = instance.transform;

        m_effectsPending = false;
    }

    /// <summary>
    /// TearDown runs before the objects are destroyed, as the inline comment in Apply requires.
    /// </summary>
    private void Clear()
    {
        if (m_controller != null)
        {
            m_controller.TearDown();
        }

        if (m_vehicleRoot != null)
        {
            UnityEngine.Object.Destroy(m_vehicleRoot.gameObject);
        }

        if (m_effectsRoot != null)
        {
            UnityEngine.Object.Destroy(m_effectsRoot.gameObject);
        }

        // m_effectsPending goes back to true so that the next build recreates the effects.
        m_follower = null;
        m_effectsPending = true;
        m_effectsRoot = null;
        m_vehicleRoot = null;
        m_controller = null;
    }


    // members
    private Transform m_vehicleRoot;
    private IVehicleController m_controller;
    private Transform m_effectsRoot;

    private PrefabFactory m_vehicleFactory;

    private TransformSpawner m_effectsSpawner;

    private MotionFollower m_follower;
    private bool m_effectsPending = true;
}
