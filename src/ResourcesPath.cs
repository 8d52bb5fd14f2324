/*
 * Groups Resources folder paths by asset kind; each property joins a per-class root with an asset
 * name and is rebuilt on every access. ConfigPaths.GameConfigPath is the path GameConfig.Instance
 * loads, and RoutePaths.GetRoute builds route paths from a child name.
 */
using Pelnevia.Downhill;
using UnityEngine;

/// <summary>
/// Stores paths to all resources loaded from Unity resources folder
/// </summary>
public static class SpritePaths
{
    /// <summary>
    /// Ends in a slash, so LeaderboardIconsPath is a folder prefix for appending icon names.
    /// </summary>
    const string RESOURCES_ROOT = "GUI/Sprites/";

    public static string LeaderboardIconsPath
    {
        get { return RESOURCES_ROOT + "LeaderboardIcons/"; }
    }
}

/// <summary>
/// Not static, unlike most of these holders, though it has only static members.
/// </summary>
public class RewiredPaths
{
    const string RESOURCES_ROOT = "GUI/";

    public static string RewiredIconProviderPath
    {
        get { return RESOURCES_ROOT + "RewiredIconProvider"; }
    }
}

public static class RoutePaths
{
    public static string RootPath
    {
        get { return "Routes"; }
    }

    public static string GetRoute(string child)
    {
        // Joins with a single slash and no trimming: "Forest" gives "Routes/Forest", while
        // "/Forest" gives "Routes//Forest".
        return RootPath + "/" + child;
    }
}

public static class ScenePaths
{
    public static string MenuScenePath
    {
        // A bare name with no root prefix, unlike the Resources paths around it.
        get { return "MenuScene"; }
    }
}

public static class StateMachinePaths
{
    const string RESOURCES_ROOT = "StateMachine/";

    public static string GameStatesPath
    {
        get { return RESOURCES_ROOT + "GameStates"; }
    }
}

public class SubscreenPaths
{
    const string RESOURCES_ROOT = "GUI/Subscreens/";

    // UI
    public static string ControlsSelectionPath
    {
        get { return RESOURCES_ROOT + "ControlsSelection"; }
    }
}

public static class UiPaths
{
    const string RESOURCES_ROOT = "GUI/";

    public static string UiRootPath
    {
        get { return RESOURCES_ROOT + "UI"; }
    }
}

public static class InputPaths
{
    const string RESOURCES_ROOT = "Input/";

    /// <summary>
    /// Each input path is "Input/" plus an asset name, e.g. "Input/InputTouch".
    /// </summary>
    public static string RewiredInputManagerPath
    {
        get { return RESOURCES_ROOT + "RewiredInputManager"; }
    }

    public static string TouchInputPath
    {
        get { return RESOURCES_ROOT + "InputTouch"; }
    }

    public static string PeripheralInputPath
    {
        get { return RESOURCES_ROOT + "InputPeripheral"; }
    }

    public static string DebugInputPath
    {
        get { return RESOURCES_ROOT + "InputDebug"; }
    }

    public static string AdaptiveInputPath
    {
        get { return RESOURCES_ROOT + "InputAdaptive"; }
    }
}

public static class CameraPaths
{
    const string RESOURCES_ROOT = "Cameras/";

    public static string MenuCameraPath
    {
        get { return RESOURCES_ROOT + "MenuCamera"; }
    }

    public static string PlayCameraPath
    {
        get { return RESOURCES_ROOT + "PlayCamera"; }
    }
}

public static class PrefabPaths
{
    const string RESOURCES_ROOT = "Prefabs/";

    public static string BikePrefabPath
    {
        get { return RESOURCES_ROOT + "Bike"; }
    }

    public static string RagDollPrefabPath
    {
        get { return RESOURCES_ROOT + "RagDoll"; }
    }
}

public static class EffectPaths
{
    const string RESOURCES_ROOT = "FX/";

    public static string GroundParticlesPath
    {
        get { return RESOURCES_ROOT + "GroundParticles"; }
    }
}

public static class ConfigPaths
{
    public static string AudioMixerGroupsPath
    {
        get { return "Audio/AudioMixerGroups"; }
    }

    public static string GameConfigPath
    {
        get { return "Config/GameConfig"; }
    }

    public static string GraphicsConfigPath
    {
        get { return "Config/GraphicsConfig"; }
    }
}
