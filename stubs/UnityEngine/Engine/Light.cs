// Stand-in for UnityEngine (engine): Light, LightType. A plain holder of the light's settings
// (serialized as m_type, m_color, m_intensity, m_shadowStrength, m_cookieSize).
namespace UnityEngine
{
    public enum LightType
    {
        Directional = 1,
        Point = 2
    }

    public class Light : Behaviour
    {
        [SerializeField] private LightType m_type = LightType.Point;
        [SerializeField] private Color m_color = Color.white;
        [SerializeField] private float m_intensity = 1f;
        [SerializeField] private float m_shadowStrength = 1f;
        [SerializeField] private Texture m_cookie;
        [SerializeField] private float m_cookieSize = 10f;

        public LightType type { get => m_type; set => m_type = value; }
        public Color color { get => m_color; set => m_color = value; }
        public float intensity { get => m_intensity; set => m_intensity = value; }
        public float shadowStrength { get => m_shadowStrength; set => m_shadowStrength = value; }
        public Texture cookie { get => m_cookie; set => m_cookie = value; }
        public float cookieSize { get => m_cookieSize; set => m_cookieSize = value; }
    }
}
