/*
 * Serves as a base for components that react when the player's rigidbody touches or enters this
 * object's collider. Awake caches the collider and calls the Initialize hook. Collision and
 * trigger entries share one filter on game readiness, a cooldown and the player's state, then call
 * the abstract OnPlayerEnter: collisions build lastImpact from the contact, and trigger entries
 * clear it. Reset clears the cooldown and calls the ResetState hook, and the gizmo methods draw
 * the collider's shape.
 */
using UnityEngine;

/// <summary>
/// 
/// This class represents objects in our game whose interaction with our
/// player forms game mechanics.
/// 
/// Extend to build more specific game mechanics, such as switches, interactable
/// items, etc.
///
/// </summary>

public abstract class PlayerTriggerBase : MonoBehaviour {

    /// <summary>
    /// When set, entries pass whatever the player's state is.
    /// </summary>
    [SerializeField] protected bool m_whenNotInControl;
    /// <summary>
    /// Admits a ragdolled player even when it is not operational.
    /// </summary>
    [SerializeField] protected bool m_whenCrashed;
    /// <summary>
    /// Seconds of game time after an accepted entry during which later entries are ignored.
    /// </summary>
    [SerializeField] protected float m_resetTimeout = 0.5f;

    [HideInInspector] [SerializeField] protected Collider m_collider;

    /// <summary>
    /// Built on collisions and set to null on trigger entries, so in OnPlayerEnter it holds data
    /// only when collided is true.
    /// </summary>
    protected AudioEventData lastImpact;
    /// <summary>
    /// Absolute game time before which entries are dropped; 0 means no cooldown is active.
    /// </summary>
    private float cachedTimeout;


    [SerializeField] protected Color m_gizmoColor = Color.cyan;

    protected virtual Color GetGizmoColor() {
        return m_gizmoColor;
    }

    protected virtual string GetIconName() {
        return string.Empty;
    }
	
    /// <summary>
    /// cachedPlayerId receives the player's Vehicle.Priority, and collided separates collisions
    /// from trigger entries.
    /// </summary>
    public abstract void OnPlayerEnter(int cachedPlayerId, bool collided);

    protected virtual void Initialize() {
    }

    /// <summary>
    /// Called whenever we reset the object to its initial
    /// state.
    /// 
    /// Override this method to add new features that
    /// must be reset.
    /// </summary>
    protected virtual void ResetState() {
    }

    private void Awake() {
        if (m_collider == null) {
            m_collider = GetComponent<Collider>();
        }

        Initialize();
    }
	
    /// <summary>
    /// Unity also calls a public Reset when the component is added or reset in the Inspector, so
    /// this can run outside play mode too.
    /// </summary>
    public void Reset() {
        cachedTimeout = 0f;
        if (m_collider == null) {
            m_collider = GetComponent<Collider>();
        }

        ResetState();
    }

    public void SetColliderEnabled(bool status) {
        m_collider.enabled = status;
    }

    public void OnCollisionEnter(Collision collision) {
        // With a 0.5 timeout, an entry accepted at time 10 blocks further entries while the time
        // is below 10.5; at exactly 10.5 they pass again.
        if (cachedTimeout > GameTime.GetTime() || !GameFlowManager.IsReady) {
            return;
        }

        if (collision.rigidbody.tag == "Player") {
            PlayerController player = collision.rigidbody.GetComponent<PlayerController>();

            // Operational players always pass; other players need m_whenNotInControl, or
            // m_whenCrashed when they are ragdolled.
            if (player.State.IsOperational
                || m_whenNotInControl
                || (player.State.IsRagdoll
                    && m_whenCrashed)) {

                lastImpact = new AudioEventData(collision, player.Kinematics.Velocity2D);

                Logger.Log(LogLevel.Debug, "Impact force: {0}", lastImpact.Strength);

                cachedTimeout = GameTime.GetTime() + m_resetTimeout;
                OnPlayerEnter(player.Vehicle.Priority, true);
            }
        }
    }

    public void OnTriggerEnter(Collider other) {
        if (cachedTimeout > GameTime.GetTime() || !GameFlowManager.IsReady) {
            return;
        }

        if (other.attachedRigidbody.tag == "Player") {
            PlayerController player = other.attachedRigidbody.GetComponent<PlayerController>();

            if (player.State.IsOperational
                || m_whenNotInControl
                || (player.State.IsRagdoll
                    && m_whenCrashed)) {

                // Trigger contacts carry no impact data, so a value left from an earlier collision
                // is cleared.
                lastImpact = null;

                cachedTimeout = GameTime.GetTime() + m_resetTimeout;
                OnPlayerEnter(player.Vehicle.Priority, false);
            }
        }
    }

    protected void OnDrawGizmos() {
        // Fills the field in the editor too, where Awake may not have run.
        if (m_collider == null) {
            m_collider = GetComponent<Collider>();
        }

        Color color = GetGizmoColor();
        color.a = 0.3f;

        Gizmos.color = color;

        if (m_collider != null) {
            // The icon is drawn in world space at the collider's bounds centre; after the matrix
            // is set below, shapes are drawn at the local origin with the object's position,
            // rotation and scale.
            Gizmos.DrawIcon(m_collider.bounds.center, GetIconName(), true);

            Gizmos.matrix = transform.localToWorldMatrix;

            switch (m_collider.GetType().Name) {
                case "MeshCollider":
                    Gizmos.DrawWireMesh(
                        ((MeshCollider)m_collider).sharedMesh,
                        CameraConstants.Zero);
                    break;
                case "BoxCollider":
                    Gizmos.DrawWireCube(
                        CameraConstants.Zero, 
                        ((BoxCollider)m_collider).size);
                    break;
                case "SphereCollider":
                    Gizmos.DrawWireSphere(
                        CameraConstants.Zero, 
                        ((SphereCollider)m_collider).radius);
                    break;
                // Other collider types fall back to a cube just over one unit wide.
                default:
                    Gizmos.DrawWireCube(
                        CameraConstants.Zero, 
                        Vector3.one * 1.005f);
                    break;
            }
        }
    }

    protected void OnDrawGizmosSelected() {
        // Relies on the field already being set by Awake or OnDrawGizmos instead of looking the
        // collider up.
        if (m_collider == null) {
            return;
        }

        Color color = GetGizmoColor();
        color.a = 0.5f;

        Gizmos.color = color;
        Gizmos.matrix = transform.localToWorldMatrix;

        switch (m_collider.GetType().Name) {
            case "MeshCollider":
                Gizmos.DrawMesh(
                    ((MeshCollider)m_collider).sharedMesh,
                    CameraConstants.Zero);
                break;
            case "BoxCollider":
                Gizmos.DrawCube(
                    CameraConstants.Zero, 
                    ((BoxCollider)m_collider).size);
                break;
            case "SphereCollider":
                Gizmos.DrawSphere(
                    CameraConstants.Zero, 
                    ((SphereCollider)m_collider).radius);
                break;
            default:
                Gizmos.DrawCube(
                    CameraConstants.Zero, 
                    CameraConstants.One * 1.005f);
                break;
        }
    }
}
