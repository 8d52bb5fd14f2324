/*
 * Lazily creates one GameObject holding this component, which loads a sprite for every
 * UserLeaderboardIcon name from Resources asynchronously and serves them by enum value. Callers
 * that ask before loading ends are queued on m_onLoaded and answered together when it ends, and
 * later callers get their sprite at once.
 */
using System.Collections.Generic;
using UnityEngine;

internal class LeaderboardIconProvider : MonoBehaviour
{
	private static LeaderboardIconProvider s_instance;

	private bool m_loaded;

	private Dictionary<Pelnevia.Framework.Social.UserLeaderboardIcon, Sprite> m_icons;

	private System.Action m_onLoaded;

	public static void RequestIcon(Pelnevia.Framework.Social.UserLeaderboardIcon icon, System.Action<Sprite> callback)
	{
		if (s_instance == null)
		{
			GameObject gameObject = new GameObject("LeaderboardIconProvider");
			s_instance = gameObject.AddComponent<LeaderboardIconProvider>();
			s_instance.m_onLoaded += () => callback(s_instance.GetIcon(icon));
			s_instance.StartCoroutine(s_instance.LoadIcons());
		}
		else if (!s_instance.m_loaded)
		{
			s_instance.m_onLoaded += () => callback(s_instance.GetIcon(icon));
		}
		else
		{
			callback(s_instance.GetIcon(icon));
		}
	}

	private Sprite GetIcon(Pelnevia.Framework.Social.UserLeaderboardIcon icon)
	{
		Sprite ret = null;
		s_instance.m_icons.TryGetValue(icon, out ret);
		return ret;
	}

	private System.Collections.IEnumerator LoadIcons()
	{
		string[] names = System.Enum.GetNames(typeof(Pelnevia.Framework.Social.UserLeaderboardIcon));
		ResourceRequest[] requests = new ResourceRequest[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// Every request starts before any is awaited, so the loads overlap, and each path is
			// the base path plus the enum member name.
			requests[i] = Resources.LoadAsync<Sprite>(SpritePaths.LeaderboardIconsPath + names[i]);
		}
		m_icons = new Dictionary<Pelnevia.Framework.Social.UserLeaderboardIcon, Sprite>(names.Length);
		for (int i = 0; i < requests.Length; i++)
		{
			yield return requests[i];
			// A missing sprite is skipped, so GetIcon later returns null for that icon.
			if (requests[i].asset != null)
			{
				m_icons.Add((Pelnevia.Framework.Social.UserLeaderboardIcon)System.Enum.Parse(typeof(Pelnevia.Framework.Social.UserLeaderboardIcon), names[i]), (Sprite)requests[i].asset);
			}
		}
		// m_loaded is set before the queued callbacks run, so a callback that issues a new request
		// is answered directly.
		m_loaded = true;
		if (m_onLoaded != null)
		{
			m_onLoaded();
		}
		m_onLoaded = null;
	}
}
