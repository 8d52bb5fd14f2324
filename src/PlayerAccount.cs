using System.Collections.Generic;
using Pelnevia.Framework.Social;

/// <summary>
/// A user account of the social backend: the user id, the display name (the backend gives every
/// new account a generated default name) and its identities, key/value pairs such as "Email".
/// </summary>
public class PlayerAccount : ISocialUser
{
    private readonly string m_userId;
    private string m_displayName;
    private readonly string m_defaultDisplayName;
    private readonly UserLeaderboardIcon m_icon;
    private readonly Dictionary<string, string> m_identities = new Dictionary<string, string>();

    public PlayerAccount(string userId, string displayName, string defaultDisplayName, UserLeaderboardIcon icon)
    {
        m_userId = userId ?? string.Empty;
        m_displayName = displayName ?? string.Empty;
        m_defaultDisplayName = defaultDisplayName ?? string.Empty;
        m_icon = icon;
    }

    public string GetUserId()
    {
        return m_userId;
    }

    public string GetDisplayName()
    {
        return m_displayName;
    }

    public string GetDefaultDisplayName()
    {
        return m_defaultDisplayName;
    }

    public UserLeaderboardIcon GetIconType()
    {
        return m_icon;
    }

    /// <summary>
    /// Writes the identity into value and returns true when the account has one under key.
    /// </summary>
    public bool TryGetIdentity(string key, ref string value)
    {
        string found;
        if (m_identities.TryGetValue(key, out found))
        {
            value = found;
            return true;
        }
        return false;
    }

    public void SetDisplayName(string displayName)
    {
        m_displayName = displayName ?? string.Empty;
    }

    public void SetIdentity(string key, string value)
    {
        m_identities[key] = value;
    }
}
