/*
 * Passes target, effect, modifier and zoom calls on to a camera rig component found on the same
 * object, and copies the rig's focal distance into the depth-of-field base. The rig is unfrozen in
 * every physics step and, while a level is running, frozen again in LateUpdate before any shake is
 * applied. Level start and end events switch that running state, and a respawn resets the rig.
 */
using System;
using Pelnevia.Downhill.Cameras.Modifier;
using UnityEngine;

public class CameraController : DepthOfFieldController, CameraReference, ICameraUpdate
{
	private ICameraEffects cameraEffects;

	private CameraShake cameraShake;

	/// <summary>
	/// Set by the level start and end events; LateUpdate freezes the rig and applies shake only
	/// while it is true.
	/// </summary>
	private bool isActive;

	public ICameraController CameraRig { get; private set; }

	private void FixedUpdate()
	{
		// Pairs with the freeze in LateUpdate, so the rig is free to move during each physics step
		// and fixed for the rest of the frame.
		CameraRig.Unfreeze();
	}

	private void LateUpdate()
	{
		if (isActive)
		{
			CameraRig.Freeze();
			// The shake component can be null, so it is checked before use.
			if (cameraShake != null)
			{
				cameraShake.ApplyShake();
			}
		}
	}

	/// <summary>
	/// Runs one freeze-and-shake pass even between levels, then puts back the earlier flag so the
	/// level state does not change.
	/// </summary>
	public override void OnReset()
	{
		bool wasActive = isActive;
		isActive = true;
		LateUpdate();
		isActive = wasActive;
	}

	protected override void SetupDepthOfField()
	{
		cameraShake = Extensions.GetComponent<CameraShake>(base.gameObject, true);
		CameraRig = GetComponent<ICameraController>();
		// Each focal distance the rig reports is passed into FocalDistance through
		// OnFocalDistanceChanged.
		CameraRig.Subscribe(new Action<float>(OnFocalDistanceChanged));
		cameraEffects = GetComponent<ICameraEffects>();
	}

	private void OnEnable()
	{
		EventBus.AddListener(ActorEventId.Respawned, OnRespawned);
		EventBus.AddListener(GameEvent.LevelStarted, OnLevelStarted);
		EventBus.AddListener(GameEvent.LevelEnded, OnLevelEnded);
	}

	/// <summary>
	/// Removes the same three listeners OnEnable adds, so a disabled controller gets no level or
	/// respawn events.
	/// </summary>
	private void OnDisable()
	{
		EventBus.RemoveListener(ActorEventId.Respawned, OnRespawned);
		EventBus.RemoveListener(GameEvent.LevelStarted, OnLevelStarted);
		EventBus.RemoveListener(GameEvent.LevelEnded, OnLevelEnded);
	}

	private void OnLevelStarted()
	{
		isActive = true;
	}

	private void OnLevelEnded()
	{
		isActive = false;
	}

	private void OnRespawned()
	{
		CameraRig.ResetState();
	}

	public void AddTarget(IVehicleBodyState target)
	{
		CameraRig.Track(target);
	}

	public void RemoveTarget(IVehicleBodyState target)
	{
		CameraRig.Untrack(target);
	}

	public void AddEffect(SplineTracker tracker)
	{
		CameraRig.AddListener(tracker);
	}

	public void RemoveEffect(SplineTracker tracker)
	{
		CameraRig.RemoveListener(tracker);
	}

	public void ApplyModifier(CameraModifierParameters parameters, float duration)
	{
		CameraRig.ApplyModifier(parameters, duration);
	}

	public void ApplyTransformModifier(Transform target, float weight, float duration)
	{
		CameraRig.ApplyTransformModifier(target, weight, duration);
	}

	public void SetBlend(float duration, int priority)
	{
		CameraRig.Shake(duration, priority);
	}

	public void SetTilt(float strength, float duration)
	{
		cameraShake.StartShake(strength, duration);
	}

	public float GetSmoothing()
	{
		return CameraRig.Zoom;
	}

	public void SetSmoothing(float value)
	{
		CameraRig.Zoom = value;
	}

	public void SetDamping(float value)
	{
		cameraEffects.Damping = value;
	}

	private void OnFocalDistanceChanged(float distance)
	{
		FocalDistance = distance;
	}
}
