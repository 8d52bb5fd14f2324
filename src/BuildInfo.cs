using UnityEngine;

/// <summary>
/// Facts of this build: its version (main version, sub version, patch level) and the link it
/// promotes (state and URL). Added to the boot object by GameBootstrapper, which initializes it
/// with the social game id of the configuration; the static getters work before that, with the
/// build's defaults.
/// </summary>
public class BuildInfo : MonoBehaviour
{
    private const int MainVersion = 0;
    private const int SubVersion = 1;
    private const int PatchLevel = 0;
    private const string DefaultLinkUrl = "http://studio.example/oneminutedemo_landingpage";

    private static BuildInfo s_instance;

    [SerializeField]
    private LinkState m_linkState = LinkState.Enabled;

    [SerializeField]
    private string m_linkUrl = DefaultLinkUrl;

    private string m_gameId = string.Empty;

    /// <summary>
    /// Makes this the build info of the game; the game id goes into the link as the build that
    /// sent the player.
    /// </summary>
    public void Initialize(string socialGameID)
    {
        s_instance = this;
        m_gameId = socialGameID ?? string.Empty;
    }

    public static int GetMainVersion()
    {
        return MainVersion;
    }

    public static int GetSubVersion()
    {
        return SubVersion;
    }

    public static int GetPatchLevel()
    {
        return PatchLevel;
    }

    /// <summary>
    /// "main.sub.patch", for example "0.1.0".
    /// </summary>
    public static string GetVersion()
    {
        return MainVersion + "." + SubVersion + "." + PatchLevel;
    }

    public static LinkState GetLinkState()
    {
        return s_instance != null ? s_instance.m_linkState : LinkState.Enabled;
    }

    public static bool IsLinkEnabled()
    {
        return GetLinkState() != LinkState.Disabled;
    }

    public static string GetLinkUrl()
    {
        if (s_instance == null)
        {
            return DefaultLinkUrl;
        }
        if (string.IsNullOrEmpty(s_instance.m_gameId))
        {
            return s_instance.m_linkUrl;
        }
        return s_instance.m_linkUrl + "?build=" + s_instance.m_gameId;
    }
}
