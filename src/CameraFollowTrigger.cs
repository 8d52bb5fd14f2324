/*
 * Builds a kinematic trigger sphere under a parent, moves it each physics step to the position
 * last given to SetTargetPosition, and keeps a list of the camera modifiers whose colliders are
 * touching it. Callers read that list through GetTrackedTargets.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraFollowTrigger : UnityEngine.MonoBehaviour
{
	private Transform cachedTransform;

	private Rigidbody body;

	private Vector3 targetPosition;

	/// <summary>
	/// Starts with room for four; entries are added on trigger entry and removed on exit.
	/// </summary>
	private List<ICameraModifier> trackedTargets = new List<ICameraModifier>(4);

	public static CameraFollowTrigger Create(Transform parent)
	{
		GameObject gameObject = new GameObject("FollowCamera_TriggerCollider");
		CameraFollowTrigger followCameraTrigger = gameObject.AddComponent<CameraFollowTrigger>();
		followCameraTrigger.cachedTransform = gameObject.transform;
		followCameraTrigger.cachedTransform.parent = parent;
		SphereCollider sphereCollider = gameObject.AddComponent<SphereCollider>();
		sphereCollider.radius = 1f;
		sphereCollider.isTrigger = true;
		// The sphere is a trigger, so it needs a rigidbody for trigger events; kinematic with no
		// gravity, it moves only through MovePosition.
		Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
		rigidbody.freezeRotation = true;
		followCameraTrigger.body = rigidbody;
		gameObject.layer = LayerNames.CameraModifierLayer;
		return followCameraTrigger;
	}

	public void SetTargetPosition(Vector3 position)
	{
		targetPosition = position;
	}

	public void ClearTargets()
	{
		trackedTargets.Clear();
	}

	private void FixedUpdate()
	{
		// Moving in the physics step through MovePosition keeps the trigger events in step with
		// the physics update.
		body.MovePosition(targetPosition);
	}

	public List<ICameraModifier> GetTrackedTargets()
	{
		// Returns the live list rather than a copy, so callers see later entries, exits and
		// ClearTargets.
		return trackedTargets;
	}

	private void OnTriggerEnter(Collider other)
	{
		ICameraModifier component = other.GetComponent<ICameraModifier>();
		if (component != null)
		{
			// Adds without checking whether the modifier is already listed.
			trackedTargets.Add(component);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		ICameraModifier component = other.GetComponent<ICameraModifier>();
		// Only a modifier that is in the list is removed.
		if (component != null && trackedTargets.Contains(component))
		{
			trackedTargets.Remove(component);
		}
	}
}
