/*
 * Keeps a single wind simulator that turns wind parameters into a noisy four-component vector and
 * publishes it as the global shader vector _Wind. Each frame Update takes its parameters from the
 * base wind and the registered wind areas, then SimulateWind advances a noise clock and writes the
 * vector. StepWind runs the same step with parameters supplied by the caller, and every static
 * entry point goes through Instance.
 */
using System.Collections.Generic;
using Pelnevia.Downhill.Environment.Weather;
using UnityEngine;

public class GlobalWind : MonoBehaviour {
    private static GlobalWind s_instance;
    private int m_windPropertyId;
    private float m_windTime;

    [SerializeField] private float m_windVariationSampleDelta = 0.633f;

    private Vector4 m_wind = Vector4.zero;

    private WindParameter m_windTarget;
    private WindParameter m_windOutput;

    private List<WindArea> m_windAreas;
    private bool m_initialized;

    public static Vector4 WindVector => Instance.m_wind;
    public static WindParameter GetBaseWind() { return Instance.m_windTarget; }
    public static void SetBaseWind(WindParameter ambientWind) { Instance.m_windTarget = ambientWind; }

    public static void StepWind(WindParameter ambientWind, float deltaTime) { Instance.SimulateWind(deltaTime, ambientWind); }

    /// <summary>
    /// Registering ignores duplicates, and unregistering removes by instance ID.
    /// </summary>
    public static void RegisterArea(WindArea windArea) { if (!Instance.m_windAreas.Contains(windArea)) Instance.m_windAreas.Add(windArea); }
    public static void UnregisterArea(WindArea windArea) => Instance.m_windAreas.RemoveAll(e => e.GetInstanceID() == windArea.GetInstanceID());

    /// <summary>
    /// Finds a GlobalWind in the scene or creates a hidden one, and runs Initialize in either case.
    /// The guard in Initialize turns a later Awake or a repeated call into a no-op.
    /// </summary>
    private static GlobalWind Instance {
        get {
            if (s_instance == null) {
                s_instance = FindObjectOfType<GlobalWind>();

                if (s_instance == null) {
                    var obj = new GameObject("GlobalWind_Auto");
                    s_instance = obj.AddComponent<GlobalWind>();
                    obj.hideFlags = HideFlags.HideAndDontSave;
                }
                s_instance.Initialize();
            }

            return s_instance;
        }
    }

    private int WindPropertyId {
        get {
            // Zero marks an ID that has not been looked up yet.
            if (m_windPropertyId == 0) {
                m_windPropertyId = Shader.PropertyToID("_Wind");
            }

            return m_windPropertyId;
        }
    }

    private void Awake() {
        Initialize();
    }

    /// <summary>
    /// Creates the area list. The first instance to initialize claims the singleton slot, and later
    /// ones only log a warning.
    /// </summary>
    private void Initialize() {
        if (m_initialized) return;

        m_windAreas = new List<WindArea>();

        if (s_instance == null) {
            s_instance = this;
        }
        else if (s_instance != this) {
            Logger.LogWarning(this, LogLevel.Error, $"Multiple GlobalWind objects created!");
        }

        m_initialized = true;
    }

    /// <summary>
    /// Each enable resets the vector to zero, while the noise clock keeps its value.
    /// </summary>
    private void OnEnable() {
        m_wind = new Vector4(0f, 0f, 0f, 0f);
    }

    private void OnDisable() {
    }

    private void Update() {
        SimulateAmbientWind(); // capture target wind conditions from referenced wind areas
        SimulateWind(GameTime.GetDeltaTime(), m_windOutput);
    }

    /// <summary>
    /// The base x and y come from the direction in degrees: 90 with strength 2 gives x = 2, y = 0.
    /// The z and w components copy them, then every component adds Perlin noise shifted to roughly
    /// -0.5..0.5 and scaled by the amplitude. The +2.5 offset and the negated second coordinate
    /// separate y and w from x and z. The z and w components sample the same noise as x and y, but
    /// m_windVariationSampleDelta earlier on the clock.
    /// </summary>
    private void SimulateWind(float deltaTime, WindParameter windParams) {
        // Add to time to get wind alive
        m_windTime += deltaTime * windParams.windVariationFrequency;

        // Prepare wind target
        m_wind.x = Mathf.Sin(windParams.windDirection * Mathf.Deg2Rad) * windParams.windStrength;
        m_wind.y = Mathf.Cos(windParams.windDirection * Mathf.Deg2Rad) * windParams.windStrength;
        m_wind.z = m_wind.x;
        m_wind.w = m_wind.y;

        // Add some noise
        var noiseTimeScale = m_windTime * 0.02f;

        m_wind.x += windParams.windVariationAmplitude * (Mathf.PerlinNoise(m_windTime, noiseTimeScale) - 0.5f);
        m_wind.y += windParams.windVariationAmplitude * (Mathf.PerlinNoise(m_windTime + 2.5f, -noiseTimeScale) - 0.5f);
        m_wind.z += windParams.windVariationAmplitude * (Mathf.PerlinNoise(m_windTime - m_windVariationSampleDelta, noiseTimeScale) - 0.5f);
        m_wind.w += windParams.windVariationAmplitude * (Mathf.PerlinNoise(m_windTime - m_windVariationSampleDelta + 2.5f, -noiseTimeScale) - 0.5f);

        Shader.SetGlobalVector(WindPropertyId, m_wind);
    }

    /// <summary>
    /// The blend is fixed at 1, so each area overwrites the running values. The output therefore
    /// equals the last registered area's parameters, or the base wind when no area is registered.
    /// </summary>
    private void SimulateAmbientWind() {
        m_windOutput = m_windTarget;

        for (int i = 0; i < m_windAreas.Count; i++) {
            var maxBlend = 1f;

            var blend = Mathf.Clamp01(maxBlend);
            var invBlend = 1f - blend;

            m_windOutput.windDirection = m_windOutput.windDirection * invBlend + m_windAreas[i].Parameters.windDirection * blend;
            m_windOutput.windStrength = m_windOutput.windStrength * invBlend + m_windAreas[i].Parameters.windStrength * blend;
            m_windOutput.windVariationAmplitude = m_windOutput.windVariationAmplitude * invBlend + m_windAreas[i].Parameters.windVariationAmplitude * blend;
            m_windOutput.windVariationFrequency = m_windOutput.windVariationFrequency * invBlend + m_windAreas[i].Parameters.windVariationFrequency * blend;
        }
    }
}
