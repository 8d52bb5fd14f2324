/*
 * Pushes the player's graphics options into the post-processing stack. On enable, it subscribes to
 * ApplySettings, caches the graphics config, this object's layer and a child's volume, and applies
 * the settings at once. Later ApplySettings events apply them again. Each option is mapped through
 * the config's quality levels to anti-aliasing on the layer, and to depth of field and ambient
 * occlusion on the volume profile.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Pelnevia.Framework.EventSystem;
using Pelnevia.Downhill.Config;

public class GraphicsSettingsApplier : MonoBehaviour
{
    PostProcessLayer m_layer;
    PostProcessVolume m_volume;

    GraphicsConfig m_config;

    bool m_initialized;

    GameOptions.GraphicSettings graphicSettings;

    void OnEnable()
    {
        EventBus.AddListener(GameEvent.ApplySettings, ApplySettings);
        Initialize();
        ApplySettings();
    }
    
    void OnDisable()
    {
        EventBus.RemoveListener(GameEvent.ApplySettings, ApplySettings);
    }

    /// <summary>
    /// Lookups happen once per component, and later enables reuse the cached references.
    /// </summary>
    void Initialize()
    {
        if (!m_initialized)
        {
            m_config = Resources.Load<GraphicsConfig>(ConfigPaths.GraphicsConfigPath);

            m_layer = GetComponent<PostProcessLayer>();
            m_volume = GetComponentInChildren<PostProcessVolume>();

            m_initialized = true;
        }
    }

    void ApplySettings()
    {
        // Stores the current settings in the field that all three Apply methods read.
        graphicSettings = SettingsManager.Settings.Data.Graphics;

        ApplyAntiAliasing();
        ApplyDepthOfField();
        ApplyAmbientOcclusion();
    }

    void ApplyAntiAliasing()
    {
        // AntiAliasing
        var quality = m_config.GetQualityLevel(graphicSettings.AntiAliasing);
        m_layer.antialiasingMode = quality.antialiasing.mode;
    }

    void ApplyDepthOfField()
    {
        // Depth of Field
        bool enableDOF = (graphicSettings.DepthOfField != BoostLevel.None);

        DepthOfField DOF;
        // sharedProfile is the profile asset itself, so these edits reach every volume that uses
        // it. A profile without depth-of-field settings is left untouched.
        if (m_volume.sharedProfile.TryGetSettings(out DOF) == true)
        {
            DOF.enabled.value = enableDOF;

            if (enableDOF == true)
            {
                var DOFSettings = m_config.GetQualityLevel(graphicSettings.DepthOfField).dof;
                DOF.aperture.value = DOFSettings.aperture;
                // While the game flow is Suspended, the focal length drops to 66% of the
                // configured value. This is only re-checked on the next ApplySettings.
                DOF.focalLength.value = DOFSettings.focalLength *
                    (GameFlowManager2.State == GameFlowManager2.GameFlowState.Suspended ? 0.66f : 1f);
                DOF.kernelSize.value = DOFSettings.maxBlurSize;
            }
        }
    }

    void ApplyAmbientOcclusion()
    {
        // Ambient Occlusion
        bool enableAO = (graphicSettings.AmbientOcclusion != BoostLevel.None);

        AmbientOcclusion AO;
        if (m_volume.sharedProfile.TryGetSettings(out AO) == true)
        {
            // AO parameters are written only when AO is enabled, so disabling it keeps the earlier
            // values on the profile.
            AO.enabled.value = enableAO;

            if (enableAO == true)
            {

                var AOSettings = m_config.GetQualityLevel(graphicSettings.AmbientOcclusion).ao;
                AO.mode.value = AOSettings.mode;
                AO.intensity.value = AOSettings.intensity;
                AO.radius.value = AOSettings.radius;
                AO.quality.value = AOSettings.quality;
            }
        }
    }
}
