/*
 * Applies display and quality settings from the saved game options to Unity's Screen and
 * QualitySettings. Initialize loads the graphics config before running both handlers once, because
 * the shadow and particle steps look up their values in that config by BoostLevel. The same
 * handlers rerun whenever the display or graphics update events fire.
 */
using UnityEngine;
using Pelnevia.Downhill.Config;

public class GraphicsManager : Singleton<GraphicsManager>
{
    GraphicsConfig graphicsConfig;

    protected override void Initialize()
    {
        graphicsConfig = Resources.Load<GraphicsConfig>(ConfigPaths.GraphicsConfigPath);
        onUpdateDisplaySettings();
        onUpdateGraphicsSettings();

        EventBus.AddListener(GameEvent.OnUpdateGraphics, onUpdateGraphicsSettings);
        EventBus.AddListener(GameEvent.OnUpdateDisplay, onUpdateDisplaySettings);
    }

    private void onUpdateDisplaySettings()
    {
        GameOptions.DisplaySettings display = SettingsManager.Settings.Data.Display;
        bool fullscreen = display.FullScreen;
        Resolution resolution = display.Resolution;
        // The resolution is applied again only when it or the fullscreen flag differs from the
        // current screen, so an unchanged setting does not cause a mode switch.
        if (!Screen.currentResolution.Equals(resolution) || Screen.fullScreen != fullscreen)
        {
            Screen.SetResolution(resolution.width, resolution.height, fullscreen, resolution.refreshRate);
        }

        // 1 waits for every vertical blank, and 0 turns sync off.
        QualitySettings.vSyncCount = display.VSync ? 1 : 0;
    }

    private void onUpdateGraphicsSettings()
    {
        GameOptions.GraphicSettings graphics = SettingsManager.Settings.Data.Graphics;
        setShadowType(graphics.ShadowQuality);
        QualitySettings.anisotropicFiltering = graphics.AnisotropicFiltering ? AnisotropicFiltering.Enable : AnisotropicFiltering.Disable;
        setParticleValuesToType(graphics.Particles);
    }

    private void setShadowType(BoostLevel settingEnum)
    {
        // Both shadow and particle values come from the same quality level entry, selected by the
        // chosen BoostLevel.
        GraphicsConfig.ShadowSettings setting = graphicsConfig.GetQualityLevel(settingEnum).shadows;
        QualitySettings.shadows = setting.quality;
        QualitySettings.shadowDistance = setting.distance;
        QualitySettings.shadowCascades = setting.cascades;
        QualitySettings.shadowResolution = setting.resolution;
        // Projection is fixed at StableFit for every level; only the other shadow values come from
        // the config.
        QualitySettings.shadowProjection = ShadowProjection.StableFit;
    }

    private void setParticleValuesToType(BoostLevel settingEnum)
    {
        GraphicsConfig.ParticleSettings setting = graphicsConfig.GetQualityLevel(settingEnum).particles;
        QualitySettings.particleRaycastBudget = setting.rayCastBudget;
        QualitySettings.softParticles = setting.softParticles;
    }
}
