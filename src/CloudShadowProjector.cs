/*
 * Renders a cloud texture into one shared render texture, uses it as the cookie of the scene's
 * light, and scrolls each projector's transform so the shadows drift. The first projector to read
 * IsMaster becomes master and builds the quad, the material and a hidden camera whose PostRendered
 * event drives each subscribed projector's OnPostRender. On that event the master advances a
 * shared clock and redraws the texture when its inputs change, and each subscribed projector then
 * moves itself by that clock. Non-master projectors subscribe only after the master has created
 * the texture.
 */
using System.Collections;
using UnityEngine;

public class CloudShadowProjector : MonoBehaviour {
    private static CloudShadowProjector s_master;
    /// <summary>
    /// Shared clock that only the master advances and that every projector's UpdatePosition reads,
    /// so all shadows scroll in step.
    /// </summary>
    private static float s_elapsedTime;
    private static RenderTexture s_renderTexture;
    /// <summary>
    /// Texture, density and coverage last drawn. When any of them differs from the master's current
    /// values, the texture is marked dirty.
    /// </summary>
    private static int s_lastTextureId;
    private static float s_lastDensity;
    private static float s_lastCoverage;
    private static PostRenderNotifier s_notifier;

    [SerializeField] private Vector2 m_cloudSpeed;
    [SerializeField] private Texture2D m_cloudTexture;
    [SerializeField] private float m_cloudDensity;
    [SerializeField] private float m_cloudCoverage;
    [SerializeField] private float m_cloudScale = 10f;

    private Transform m_transform;
    private Vector3 m_startPosition;

    private Light m_light;

    private int m_mainTexId;
    private int m_densityId;
    private int m_coverageId;

    private Mesh m_quadMesh;
    private Material m_material;
    private bool m_dirty;

    /// <summary>
    /// Runs as a coroutine, and reading IsMaster here elects the first projector to start as
    /// master. The loop yields one frame at a time until the master's first OnPostRender has
    /// created the shared texture. Only then do non-masters subscribe (the master subscribed in
    /// CreateRenderer) and take the cookie.
    /// </summary>
    private IEnumerator Start() {
        m_light = FindObjectOfType<Light>();
        // A light that is not directional is only logged, and setup carries on with it.
        if (m_light.type != LightType.Directional)
            Logger.LogException(new System.Exception(
                "Wrong light type. Cloud shadows work only with directional lights."));

        m_transform = transform;
        m_startPosition = m_transform.position;

        if (IsMaster) {
            Logger.Log(LogLevel.Info, "New CloudShadow MasterNode created.");
        }

        while (s_renderTexture == null) {
            yield return null;
        }

        if (!IsMaster) {
            s_notifier.PostRendered += OnPostRender;
        }

        m_light.cookie = s_renderTexture;
    }

    /// <summary>
    /// A culling mask of 0 draws nothing, the clear flag Nothing leaves earlier output untouched,
    /// and depth -100 orders this camera before cameras with a higher depth. It exists to host the
    /// notifier that raises PostRendered.
    /// </summary>
    private void CreateRenderer() {
        var dummy = new GameObject("cloudRenderer_autoGen");
        dummy.hideFlags = HideFlags.HideAndDontSave;
        var dummyCam = dummy.AddComponent<Camera>();
        dummyCam.cullingMask = 0;
        dummyCam.clearFlags = CameraClearFlags.Nothing;
        dummyCam.depth = -100;
        s_notifier = dummy.AddComponent<PostRenderNotifier>();
        s_notifier.PostRendered += OnPostRender;
    }

    private void OnEnable() {
        // Start subscribes the first time; a projector enabled again after its Start subscribes here.
        if (m_transform != null) {
            s_notifier.PostRendered += OnPostRender;
        }
    }

    private void OnDisable() {
        s_notifier.PostRendered -= OnPostRender;
    }

    private void OnDestroy() {
        // The master releases the hidden camera object, material and mesh that it created.
        if (s_master == this) {
            Destroy(s_notifier.gameObject);
            Destroy(m_material);
            Destroy(m_quadMesh);
        }
    }

    private void OnPostRender() {
        if (IsMaster) {
            AdvanceTime();
            if (Time.frameCount % 1 == 0) {
                UpdateRenderTexture();
                RenderClouds();
            }
        }

        UpdatePosition();
    }

    /// <summary>
    /// Reading this has a side effect: when no master exists, the caller initializes itself as
    /// master and gets true.
    /// </summary>
    private bool IsMaster {
        get {
            if (null == s_master) {
                InitializeMaster();
            }
            else {
                if (s_master.GetInstanceID() != GetInstanceID())
                    return false;
            }

            return true;
        }
    }

    private void InitializeMaster() {
        m_mainTexId = Shader.PropertyToID("_MainTex");
        m_densityId = Shader.PropertyToID("_Density");
        m_coverageId = Shader.PropertyToID("_Coverage");
        CreateMesh();
        CreateMaterial();
        CreateRenderer();
        s_master = this;
    }

    private void AdvanceTime() {
        s_elapsedTime += GameTime.GetDeltaTime();
    }

    /// <summary>
    /// The offset wraps at the cookie size, which keeps the position bounded. For example, speed
    /// (2, 0), elapsed 7 and scale 10 give x = 14 % 10 = 4.
    /// </summary>
    private void UpdatePosition() {
        m_light.cookieSize = m_cloudScale;
        var offset = new Vector2((m_cloudSpeed.x * s_elapsedTime) % m_light.cookieSize, (m_cloudSpeed.y * s_elapsedTime) % m_light.cookieSize);
        m_transform.position = m_startPosition + m_transform.right * offset.x +
                               m_transform.up * offset.y;
    }

    /// <summary>
    /// Creates the shared texture on first use, sized from the master's cloud texture and set to
    /// repeat. It then flags a redraw when the density, the coverage or the texture's instance ID
    /// differs from the recorded values.
    /// </summary>
    private void UpdateRenderTexture() {
        if (null == s_renderTexture) {
            s_renderTexture = new RenderTexture(
                m_cloudTexture.width, m_cloudTexture.height, 0, RenderTextureFormat.ARGB32);
            s_renderTexture.filterMode = FilterMode.Bilinear;
            s_renderTexture.wrapMode = TextureWrapMode.Repeat;
            m_dirty = true;
        }

        var instanceId = m_cloudTexture.GetInstanceID();
        if (m_cloudDensity != s_lastDensity ||
            m_cloudCoverage != s_lastCoverage ||
            instanceId != s_lastTextureId) {
            m_dirty = true;
            s_lastTextureId = instanceId;
            s_lastDensity = m_cloudDensity;
            s_lastCoverage = m_cloudCoverage;
        }
    }

    /// <summary>
    /// Draws the quad through pass 0 of the material into the shared texture, and GL.LoadOrtho maps
    /// the quad's 0..1 square onto the whole target. Afterwards the render target is reset and the
    /// dirty flag is cleared, so unchanged inputs skip the redraw.
    /// </summary>
    private void RenderClouds() {
        if (!m_dirty) {
            return;
        }

        m_material.SetTexture(m_mainTexId, m_cloudTexture);
        m_material.SetFloat(m_densityId, m_cloudDensity);
        m_material.SetFloat(m_coverageId, m_cloudCoverage);

        Graphics.SetRenderTarget(s_renderTexture);
        GL.Clear(true, true, CameraDefaults.CloudShadowClearColor);
        GL.PushMatrix();
        GL.LoadOrtho();
        // If the pass cannot be set, the texture is left cleared.
        if (m_material.SetPass(0)) {
            Graphics.DrawMeshNow(m_quadMesh, Matrix4x4.identity);
        }

        GL.PopMatrix();
        Graphics.SetRenderTarget(null);
        m_dirty = false;
    }

    private void CreateMaterial() {
        var effectShader = Shader.Find("Hidden/CloudShadowProcessor");
        m_material = new Material(effectShader);
    }

    /// <summary>
    /// Two triangles (0,1,2 and 2,3,0) form a quad spanning 0..1 in x and y. Its UVs equal its
    /// positions, so the whole cloud texture maps across it.
    /// </summary>
    private void CreateMesh() {
        m_quadMesh = new Mesh();
        m_quadMesh.vertices = new[] {
            new Vector3(0, 0, 0.5f),
            new Vector3(0, 1, 0.5f),
            new Vector3(1, 1, 0.5f),
            new Vector3(1, 0, 0.5f)
        };
        m_quadMesh.uv = new[] {
            new Vector2(0, 0),
            new Vector2(0, 1),
            new Vector2(1, 1),
            new Vector2(1, 0)
        };
        m_quadMesh.triangles = new[] {0, 1, 2, 2, 3, 0};
    }
}
