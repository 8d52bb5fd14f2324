/*
 * Keeps a depth-of-field effect's focal distance in step with a camera and derives world-space
 * focus shapes from that camera's frustum: an axis-aligned bounding box, a 2D wedge written into a
 * ProximityQuery, and a vertical height range. Initialize must run first, since it finds the
 * camera and the IDepthOfField component and allocates the corner buffers the other methods use.
 * GetFocusBounds and ComputeFocusWedge refill the shared world-corner buffer, and GetVerticalRange
 * reads whatever they last wrote. Subclasses supply SetupDepthOfField and drive focus through
 * FocalDistance.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using System.Diagnostics;
using Pelnevia.CommonInterfaces;
using Vector2D = Pelnevia.Framework.Vector2D;

/// <summary>
/// Class containing common methods and values to be used with game cameras.
/// Meant to be inherited, not used on its own.
/// </summary>
public abstract class DepthOfFieldController : MonoBehaviour, ICameraUpdate
{
    /// <summary>
    /// Behaviours toggled as a group by SetPostEffectsEnabled, assigned in the inspector.
    /// </summary>
    [SerializeField]
    private MonoBehaviour[] m_postFX;

    /// <summary>
    /// Hidden from the debugger's variable views; TargetCamera exposes the same value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Camera m_camera;

    private Transform m_cameraTransform;

    private float m_distanceFromCamera;

    private IDepthOfField m_depthOfField;

    /// <summary>
    /// Camera-local frustum corners at the requested distance, refilled by each query instead of
    /// reallocated.
    /// </summary>
    private Vector3[] m_frustumCorners;

    /// <summary>
    /// World-space corners from the latest GetFocusBounds or ComputeFocusWedge call, later read by
    /// GetVerticalRange.
    /// </summary>
    private Vector3[] m_worldCorners;

    private Rect m_frustumRect;

    private Vector2D m_cameraDirection;

    protected abstract void SetupDepthOfField();

    /// <summary>
    /// The rendering camera component.
    /// </summary>
    public Camera TargetCamera
    {
        get
        {
            return m_camera;
        }
        protected set
        {
            m_camera = value;
        }
    }

    /// <summary>
    /// The center point of the frustum plane at the current distance from the camera.
    /// </summary>
    public Vector3 FocusPosition 
    {
        get
        {
            // For example, a camera at the origin facing +z with a focal distance of 10 gives (0,
            // 0, 10).
            return m_cameraTransform.position + m_cameraTransform.forward * m_distanceFromCamera;
        }
    }

    public virtual void OnReset()
    { 
    }

    /// <summary>
    /// Initializes camera variables, must be called before trying to use the camera.
    /// </summary>
    public void Initialize()
    {
        // A Camera on this object wins; a child Camera is the fallback, and one of the two must
        // exist or reading its transform below fails.
        TargetCamera = GetComponent<Camera>();
        if (TargetCamera == null)
        {
            TargetCamera = GetComponentInChildren<Camera>();
        }
        // The full 0..1 viewport, so the corner queries cover the whole view.
        m_frustumRect = new Rect(0, 0, 1, 1);
        m_frustumCorners = new Vector3[4];
        m_worldCorners = new Vector3[4];
        m_cameraTransform = TargetCamera.transform;
        m_depthOfField = m_cameraTransform.GetComponentInChildren<IDepthOfField>();
        if (m_depthOfField == null)
        {
            // Only logged, so setting FocalDistance afterwards needs this component to have been
            // found.
            Logger.Log("Cannot set DepthOfField, component with IDepthOfField interface missing!", LogLevel.Error, m_cameraTransform);
        }
        SetupDepthOfField();
    }

    public void SetPostEffectsEnabled(bool isActive)
    {
        int count = m_postFX.Length;
        // An empty array does nothing.
        for (int i = 0; i < count; ++i)
        {
            m_postFX[i].enabled = isActive;
        }
    }

    protected float FocalDistance 
    {
        get
        {
            return m_distanceFromCamera;
        }
        set
        {
            m_distanceFromCamera = value;
            // Each assignment is pushed straight to the effect, even when the value has not
            // changed.
            UpdateFocalPoint();
        }
    }

    private void UpdateFocalPoint()
    {
        m_depthOfField.SetDOFFocalDistance(m_distanceFromCamera);
    }

    /// <summary>
    /// Updates bounds based on frustum information.
    /// </summary>
    public Bounds GetFocusBounds(float boundsSize, float distance, Vector3 cameraDirection)
    {
        // Starts as a cube of side boundsSize centred on the camera, then grows to take in the
        // camera-plus-direction point and the four frustum corners at the given distance.
        Bounds bounds = new Bounds(m_cameraTransform.position, new Vector3(boundsSize, boundsSize, boundsSize));
        bounds.Encapsulate(m_cameraTransform.position + cameraDirection);

        TargetCamera.CalculateFrustumCorners(m_frustumRect, distance, Camera.MonoOrStereoscopicEye.Mono, m_frustumCorners);

        //transform local coordinates to world coordinates and encapsulate.
        for (int i = 0; i < 4; ++i)
        {
            m_worldCorners[i] = m_cameraTransform.TransformPoint(m_frustumCorners[i]);
            bounds.Encapsulate(m_worldCorners[i]);
        }
        return bounds;
    }

    /// <summary>
    /// Calculates the frustum direction vector based on frustum information for the camera.
    /// Suitable for 2D games.
    /// </summary>
    public void ComputeFocusWedge(float extension, float distance, Vector3 cameraDirection, ref ProximityQuery cameraInfo)
    {
        // Stored in a field but not read elsewhere in this class.
        m_cameraDirection = Vector2D.FromVector3(cameraDirection);

        TargetCamera.CalculateFrustumCorners(m_frustumRect, distance, Camera.MonoOrStereoscopicEye.Mono, m_frustumCorners);

        //transform local coordinates to world coordinates.
        for (int i = 0; i < 4; ++i)
        {
            m_worldCorners[i] = m_cameraTransform.TransformPoint(m_frustumCorners[i]);
        }

        //calculate vectors along the frustum and extend them by 'extension' parameter
        Vector2D frustumDirection0 = Vector2D.FromVector3(m_cameraTransform.TransformPoint(m_frustumCorners[0]) - m_cameraTransform.right * extension);
        // Corners 0 and 3 are moved outward along the camera's right axis by extension in opposite
        // directions, and the origin is pulled back along forward by the same amount.
        Vector2D frustumDirection1 = Vector2D.FromVector3(m_cameraTransform.TransformPoint(m_frustumCorners[3]) + m_cameraTransform.right * extension);
        Vector2D frustumOriginOffset = Vector2D.FromVector3(m_cameraTransform.position - m_cameraTransform.forward * extension);

        //clip frustumDirection0
        float vectorDot = Vector2D.Dot(Vector2D.Subtract(frustumDirection0, frustumDirection1).normalized, Vector2D.FromVector3(cameraDirection));
        // When the edge between the two points leans toward the camera direction, the first point
        // is moved against the right axis by that dot product; otherwise the dot is negative or
        // zero and the second point is moved along the right axis by its size.
        if (vectorDot > 0f)
        {
            frustumDirection0 = Vector2D.Subtract(frustumDirection0, Vector2D.Scale(Vector2D.FromVector3(m_cameraTransform.right), vectorDot));
        }
        else
        {
            frustumDirection1 = Vector2D.Subtract(frustumDirection1, Vector2D.Scale(Vector2D.FromVector3(m_cameraTransform.right), vectorDot));
        }

        Vector2D fwVector = Vector2D.Subtract(frustumOriginOffset, frustumDirection0).normalized;

        vectorDot = Vector2D.Dot(Vector2D.FromVector3(cameraDirection), fwVector);
        // The origin is moved toward the first point only when the camera direction has a positive
        // component along the origin-to-point direction, and by that amount; the next step does
        // the same for the second point.
        if (vectorDot > 0f)
        {
            frustumOriginOffset = Vector2D.Add(frustumOriginOffset, Vector2D.Scale(fwVector, vectorDot));
        }

        Vector2D frustumDirection1Normalized = Vector2D.Subtract(frustumOriginOffset, frustumDirection1).normalized;
        vectorDot = Vector2D.Dot(Vector2D.FromVector3(cameraDirection), frustumDirection1Normalized);
        if (vectorDot > 0f)
        {
            frustumOriginOffset = Vector2D.Add(frustumOriginOffset, Vector2D.Scale(frustumDirection1Normalized, vectorDot));
        }

        // A null reference gets a new instance; an existing one is updated in place through
        // SetAll.
        if (cameraInfo == null)
        {
            cameraInfo = new ProximityQuery(frustumDirection0, frustumDirection1, frustumOriginOffset);
        }
        else
        {
            cameraInfo.SetAll(frustumDirection0, frustumDirection1, frustumOriginOffset);
        }
    }

    public FloatRange GetVerticalRange(float extension)
    {
        // Starts from the heights of corners 0 and 1, passes corners 2, 3 and the camera height to
        // CheckHeightInformation, then lowers the lower limit and raises the upper limit by
        // extension.
        FloatRange frustumHeight = new FloatRange(m_worldCorners[0].y, m_worldCorners[1].y);
        frustumHeight.CheckHeightInformation(m_worldCorners[2].y);
        frustumHeight.CheckHeightInformation(m_worldCorners[3].y);
        frustumHeight.CheckHeightInformation(m_cameraTransform.position.y);
        frustumHeight.SetLowerLimit(frustumHeight.GetLowerLimit() - extension);
        frustumHeight.SetUpperLimit(frustumHeight.GetUpperLimit() + extension);
        return frustumHeight;
    }

    Transform ICameraUpdate.TargetTransform
    {
        get
        {
            // This component's own transform, which may differ from the camera's when the camera
            // sits on a child.
            return transform;
        }
    }
}
