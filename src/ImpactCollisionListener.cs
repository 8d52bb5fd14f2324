/*
 * Turns physics collisions under this object into camera-tilt and rumble requests on an
 * ImpactRelay. Bind hooks every child rigidbody's CollisionNotifier; until Bind runs, collisions
 * are ignored.
 */
using System;
using UnityEngine;

public class ImpactCollisionListener : MonoBehaviour
{
	[SerializeField]
	private bool m_decreaseOverLifeTime;

	[SerializeField]
	private float m_impactScale = 1f;

	[Range(0f, 1f)]
	[SerializeField]
	private float m_decreasePerImpact = 0.9f;

	private ImpactRelay relay;

	private bool bound;

	private float impactFactor = 1f;

	public void Bind(ImpactRelay relay)
	{
		this.relay = relay;
		this.bound = true;
		Rigidbody[] componentsInChildren = base.GetComponentsInChildren<Rigidbody>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			CollisionNotifier component = componentsInChildren[i].gameObject.GetComponent<CollisionNotifier>(true);
			// Appends to any existing handler rather than replacing it, so each Bind call adds
			// another subscription.
			component.SetCollisionHandler(component.GetCollisionHandler() + new Action<Collision>(this.HandleCollision));
		}
	}

	private void OnEnable()
	{
		// Each enable restores full strength after the per-impact decay.
		this.impactFactor = 1f;
	}

	private void HandleCollision(Collision collision)
	{
		if (!this.bound)
		{
			return;
		}
		float impact = collision.relativeVelocity.magnitude * this.m_impactScale;
		if (impact > 1f)
		{
			// Example: relative speed 10 at scale 1 gives intensity 0.5 and duration 0.2; speed 30
			// caps at 1 and 0.5. Intensity must exceed 0.15 for the relay to act.
			this.relay.Relay(Mathf.Min(1f, this.impactFactor * impact * 0.05f), Mathf.Clamp(impact * 0.02f, 0.1f, 0.5f));
			if (this.m_decreaseOverLifeTime)
			{
				// With the default 0.9, each relayed impact keeps 90% of the previous strength.
				this.impactFactor = Mathf.Max(0f, this.impactFactor * this.m_decreasePerImpact);
			}
		}
	}
}
