using UnityEngine;
using Pelnevia.Downhill.Cameras.Modifier;

/// <summary>
/// A generic camera modifier volume.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(SphereCollider))]
public class InfluenceZone : MonoBehaviour, ICameraModifier
{
    /// <summary>
    /// Shared by every zone and built lazily on first use, so all zones blend with the same easing
    /// shape.
    /// </summary>
    private static AnimationCurve s_sineCurve;

    [SerializeField]
    private CameraModifierParameters m_parameters;

    private Transform m_transform;
    private float m_inverseRadius;

    [HideInInspector]
    [SerializeField]
    private int m_API_version;

    [SerializeField]
    private bool m_cinematicMode;

    private AnimationCurve sineCurve
    {
        get
        {
            // Rebuilt when missing or when it has fewer than two keys, so a curve emptied
            // elsewhere is replaced.
            if (s_sineCurve == null || s_sineCurve.keys.Length < 2)
            {
                s_sineCurve = new AnimationCurve(
                    new Keyframe(0, 0, 0.09f, 0.09f),
                    new Keyframe(1, 1, 1.26f, 1.26f));
            }
            return s_sineCurve;
        }
    }
    
    public CameraModifierParameters Parameters
    {
        get { return m_parameters; }
    }

    /// <summary>
    /// Gets the calculated influence of this volume.
    /// </summary>
    /// <param name="position">The position in world space.</param>
    /// <returns>The absolute influence of this volume.</returns>
    public float EvaluateInfluence(Vector3 position)
    {
        // Squared distance over squared radius, clamped to 1. For a radius of 10 and a point 5
        // away, 25 * 0.1 * 0.1 = 0.25, so the curve is evaluated at 0.75.
        float dist = Mathf.Min(1f, Vector3.SqrMagnitude(position - m_transform.position) * m_inverseRadius * m_inverseRadius);
        if (dist >= 1f)
        {
            // Outside the sphere the stored influence is forced to zero, so stale values never
            // carry over from an earlier position.
            m_parameters.influence = 0f;
        }
        else
        {
            // influence = sine curve
            m_parameters.influence = sineCurve.Evaluate(1f - dist);
        }
        // The result is also written into the shared parameters, so readers of Parameters see the
        // last evaluated influence.
        return m_parameters.influence;
    }

    /// <summary>
    /// OnEnable is called when the object becomes enabled.
    /// </summary>
    void OnEnable()
    {
        // Upgrades run only in play mode because the class also executes in the editor.
        if (Application.isPlaying)
        {
            UpgradeSubcomponents();
        }
    }

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {
        // The cached transform is used by EvaluateInfluence and OnDrawGizmos, which both assume
        // Awake has already run.
        m_transform = transform;

        var layer = LayerNames.CameraModifierLayer;
        gameObject.layer = layer;

        var collider = GetComponent<Collider>();
        collider.isTrigger = true;

        // Inverting the radius here lets EvaluateInfluence multiply instead of divide. A zero
        // radius yields infinity.
        m_inverseRadius = 1f / ((SphereCollider)collider).radius;
    }

    /// <summary>
    /// Callback to draw gizmos that are pickable and always drawn.
    /// </summary>
    void OnDrawGizmos()
    {
        var gizmoCol = CameraDefaults.ModifierGizmoColor;
        gizmoCol.a = 0.25f;

        Gizmos.color = gizmoCol;
        Gizmos.DrawSphere(m_transform.position, 1f / m_inverseRadius);
    }

    /// <summary>
    /// Callback to draw gizmos only if the object is selected.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        var collider = GetComponent<Collider>();
        // Recomputed while selected so that gizmos follow radius edits made in the inspector.
        m_inverseRadius = 1f / ((SphereCollider)collider).radius;

        var gizmoCol = CameraDefaults.ModifierGizmoColor;
        gizmoCol.a = 0.5f;

        Gizmos.color = gizmoCol;
        Gizmos.DrawSphere(m_transform.position, 1f / m_inverseRadius);
    }
    
    void UpgradeSubcomponents()
    {
        // Upgrade to API_version 1
        if (m_API_version < 1)
        {
            // Only relative parameters get the default vertical shift range of -0.15 to 0.15;
            // absolute ones keep their stored values.
            if (!m_parameters.absolute)
            {
                m_parameters.verticalShiftMin = -0.15f;
                m_parameters.verticalShiftMax = 0.15f;
            }
            // Bumping the version ensures this upgrade is applied only once per serialized
            // instance.
            m_API_version = 1;
        }
    }
}
