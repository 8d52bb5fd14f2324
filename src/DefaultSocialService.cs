using System;
using System.Collections.Generic;
using System.Text;
using Pelnevia.Framework.Data;
using Pelnevia.Framework.Social;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Client of the game's social and leaderboard backend. It signs in with the credentials stored in
/// the player profile (the backend creates an account when there are none and the new credentials
/// are stored), keeps the current user, and sends every request as JSON over HTTP. Requests that
/// need the user wait while a sign-in is running; without a user they fail at once.
/// </summary>
public class DefaultSocialService : ISocialService
{
    /// <summary>
    /// The backend's address; the environment and the game id are appended as path segments.
    /// </summary>
    public const string BaseUrl = "http://social.example/api/";

    private readonly string m_gameId;
    private readonly IPlayerProfileData m_profile;
    private readonly string m_serviceUrl;

    private PlayerAccount m_currentUser;
    private bool m_isSignedIn;
    private bool m_isAuthenticating;
    private bool m_isOffline;
    private int m_pendingRequests;
    private int m_requestsInBatch;

    private readonly List<Action<bool>> m_authenticationCallbacks = new List<Action<bool>>();
    private readonly List<Action<bool>> m_waitingForSignIn = new List<Action<bool>>();
    private readonly Dictionary<string, RouteQuery> m_sessions = new Dictionary<string, RouteQuery>();
    private long m_nextSessionId = 1;

    public DefaultSocialService(string gameId, IPlayerProfileData profile)
    {
        m_gameId = gameId;
        m_profile = profile;
        string environment = Pelnevia.Downhill.Config.GameConfig.ActiveConfig.socialAPIProductionEnv ? "live" : "test";
        m_serviceUrl = BaseUrl + environment + "/" + Uri.EscapeDataString(gameId ?? string.Empty) + "/";
        m_currentUser = new PlayerAccount(profile != null ? profile.UserID : null, null, null, UserLeaderboardIcon.None);
    }

    #region State

    public bool IsSupported => !string.IsNullOrEmpty(m_gameId);
    public bool IsSignedIn => m_isSignedIn;
    public bool IsOffline => m_isOffline;
    public bool IsLoggedIn => m_isSignedIn && !m_isOffline;
    public bool IsBusy => m_isAuthenticating;
    public bool HasPendingRequest => m_pendingRequests > 0;
    public bool IsReady => m_isSignedIn && !m_isAuthenticating && m_pendingRequests == 0;
    public bool CanPost => IsLoggedIn;
    public bool IsEnabled => IsSupported && IsLoggedIn;

    /// <summary>
    /// The share of the requests sent since the service was last idle that have been answered.
    /// </summary>
    public float ProgressValue
    {
        get
        {
            if (m_requestsInBatch == 0)
            {
                return 1f;
            }
            return (m_requestsInBatch - m_pendingRequests) / (float)m_requestsInBatch;
        }
    }

    public ISocialUser CurrentUser => m_currentUser;

    #endregion

    #region Account

    public void Authenticate(Action<bool> callback)
    {
        if (callback != null)
        {
            m_authenticationCallbacks.Add(callback);
        }
        if (m_isAuthenticating)
        {
            return;
        }
        m_isAuthenticating = true;

        var data = new SocialRequestData();
        data.userId = m_profile != null ? m_profile.UserID : null;
        data.password = m_profile != null ? m_profile.Password : null;
        Send("signin", data, OnSignedIn);
    }

    private void OnSignedIn(SocialReplyData reply)
    {
        m_isAuthenticating = false;
        bool success = reply != null && reply.ok;
        if (success)
        {
            m_currentUser = CreateAccount(reply);
            m_isSignedIn = true;
            // A new account was created, or the stored one was replaced: keep its credentials.
            if (m_profile != null && (m_profile.UserID != reply.userId || m_profile.Password != reply.password))
            {
                m_profile.UserID = reply.userId;
                m_profile.Password = reply.password;
            }
        }
        else
        {
            m_isSignedIn = false;
        }

        var callbacks = new List<Action<bool>>(m_authenticationCallbacks);
        m_authenticationCallbacks.Clear();
        var waiting = new List<Action<bool>>(m_waitingForSignIn);
        m_waitingForSignIn.Clear();
        for (int i = 0; i < callbacks.Count; i++)
        {
            callbacks[i](success);
        }
        for (int i = 0; i < waiting.Count; i++)
        {
            waiting[i](success);
        }
    }

    /// <summary>
    /// Forgets the stored credentials and signs in again, which gives a new account.
    /// </summary>
    public void SignOut(Action<bool> callback)
    {
        if (m_profile != null)
        {
            m_profile.ClearCredentials();
        }
        m_isSignedIn = false;
        m_currentUser = new PlayerAccount(null, null, null, UserLeaderboardIcon.None);
        Authenticate(callback);
    }

    public void RequestProfile(string userId, Action<PlayerAccount> onLoaded)
    {
        var data = new SocialRequestData();
        data.userId = userId;
        Send("profile", data, (reply) =>
        {
            onLoaded(reply != null && reply.ok ? CreateAccount(reply) : null);
        });
    }

    /// <summary>
    /// Sets the display name of the current user.
    /// </summary>
    public void Upload(string content, Action<bool> callback)
    {
        var data = new SocialRequestData();
        data.displayName = content;
        SendAsUser("name", data, (reply) =>
        {
            bool success = reply != null && reply.ok;
            if (success)
            {
                m_currentUser.SetDisplayName(reply.displayName);
            }
            callback(success);
        });
    }

    public void Upload(UploadPayload payload, Action<bool> callback)
    {
        var data = new SocialRequestData();
        data.kind = payload.Kind;
        data.name = payload.Name;
        data.data = payload.Data;
        SendAsUser("upload", data, (reply) => callback(reply != null && reply.ok));
    }

    public void Upload(Texture2D texture, Action<bool> callback)
    {
        Upload(new UploadPayload("image/png", texture.name, Convert.ToBase64String(texture.EncodeToPNG())), callback);
    }

    /// <summary>
    /// Stores an identity of the current user under key, e.g. "Email".
    /// </summary>
    public void PostMessage(string key, string message, Action<bool> callback)
    {
        var data = new SocialRequestData();
        data.key = key;
        data.value = message;
        SendAsUser("message", data, (reply) =>
        {
            bool success = reply != null && reply.ok;
            if (success)
            {
                m_currentUser.SetIdentity(key, message);
            }
            callback(success);
        });
    }

    public void FetchItems(Action<SocialItem[]> callback)
    {
        SendAsUser("items", new SocialRequestData(), (reply) =>
        {
            callback(reply != null && reply.ok && reply.items != null ? reply.items : new SocialItem[0]);
        });
    }

    private static PlayerAccount CreateAccount(SocialReplyData reply)
    {
        var account = new PlayerAccount(reply.userId, reply.displayName, reply.defaultDisplayName, (UserLeaderboardIcon)reply.icon);
        if (reply.identityKeys != null && reply.identityValues != null)
        {
            for (int i = 0; i < reply.identityKeys.Length && i < reply.identityValues.Length; i++)
            {
                account.SetIdentity(reply.identityKeys[i], reply.identityValues[i]);
            }
        }
        return account;
    }

    #endregion

    #region Leaderboards

    /// <summary>
    /// One session per leaderboard name; opening a name again returns the same session.
    /// </summary>
    public RouteQuery OpenSession(string name, RequestMode mode)
    {
        RouteQuery session;
        if (!m_sessions.TryGetValue(name, out session))
        {
            session = new RouteQuery(this, m_nextSessionId++, name);
            m_sessions.Add(name, session);
        }
        return session;
    }

    /// <summary>
    /// The entry at index of the rows last received by the session with this id, or null.
    /// </summary>
    public LeaderboardEntry GetStats(long id, int index)
    {
        foreach (RouteQuery session in m_sessions.Values)
        {
            if (session.Id == id)
            {
                return session.GetReceivedEntry(index);
            }
        }
        return null;
    }

    #endregion

    #region Transport

    /// <summary>
    /// Sends a request in the name of the current user. While a sign-in runs the request waits
    /// for it; without a signed-in user the callback gets null at once.
    /// </summary>
    internal void SendAsUser(string endpoint, SocialRequestData data, Action<SocialReplyData> onReply)
    {
        if (m_isSignedIn)
        {
            data.userId = m_currentUser.GetUserId();
            data.password = m_profile != null ? m_profile.Password : null;
            Send(endpoint, data, onReply);
        }
        else if (m_isAuthenticating)
        {
            m_waitingForSignIn.Add((signedIn) =>
            {
                if (signedIn)
                {
                    SendAsUser(endpoint, data, onReply);
                }
                else
                {
                    onReply(null);
                }
            });
        }
        else
        {
            onReply(null);
        }
    }

    /// <summary>
    /// Posts the data as JSON to the endpoint; onReply gets the parsed answer, or null when the
    /// backend could not be reached or answered with something unreadable.
    /// </summary>
    private void Send(string endpoint, SocialRequestData data, Action<SocialReplyData> onReply)
    {
        data.game = m_gameId;
        byte[] body = Encoding.UTF8.GetBytes(JsonUtility.ToJson(data));

        var request = new UnityWebRequest(m_serviceUrl + endpoint, "POST");
        request.uploadHandler = new UploadHandlerRaw(body);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");

        m_pendingRequests++;
        m_requestsInBatch++;
        UnityWebRequestAsyncOperation operation = request.SendWebRequest();
        operation.completed += (op) => OnResponse(request, onReply);
    }

    private void OnResponse(UnityWebRequest request, Action<SocialReplyData> onReply)
    {
        m_pendingRequests--;
        if (m_pendingRequests == 0)
        {
            m_requestsInBatch = 0;
        }

        SocialReplyData reply = null;
        // Code 0 means no answer at all: the backend cannot be reached.
        m_isOffline = request.responseCode == 0;
        if (!m_isOffline)
        {
            string text = request.downloadHandler.text;
            if (!string.IsNullOrEmpty(text))
            {
                try
                {
                    reply = JsonUtility.FromJson<SocialReplyData>(text);
                }
                catch (Exception e)
                {
                    Logger.LogWarning("Social backend answer unreadable: " + e.Message);
                }
            }
            if (reply != null && !reply.ok)
            {
                Logger.LogWarning("Social backend refused " + request.url + ": " + reply.error);
            }
        }
        else
        {
            Logger.LogWarning("Social backend unreachable: " + request.error);
        }
        request.Dispose();
        onReply(reply);
    }

    #endregion
}
