using System;
using UnityEngine;

/// <summary>
/// Passes the collisions of its object (a rigidbody) on to the handlers in
/// CollisionEnterDelegates, so that a component elsewhere (a ragdoll's sound, the vehicle's
/// impact listener) hears the collisions of all its bodies.
/// </summary>
public class CollisionNotifier : MonoBehaviour
{
    public Action<Collision> CollisionEnterDelegates;

    public Action<Collision> GetCollisionHandler()
    {
        return CollisionEnterDelegates;
    }

    public void SetCollisionHandler(Action<Collision> handler)
    {
        CollisionEnterDelegates = handler;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (CollisionEnterDelegates != null)
        {
            CollisionEnterDelegates(collision);
        }
    }
}
