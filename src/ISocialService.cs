using System;
using UnityEngine;

/// <summary>
/// A social and leaderboard service: sign-in, the current user, profiles, uploads, messages and
/// leaderboard sessions. Every callback is invoked when the backend's answer has arrived.
/// </summary>
public interface ISocialService
{
    bool IsLoggedIn { get; }
    bool IsReady { get; }
    bool IsBusy { get; }
    bool CanPost { get; }
    bool IsSupported { get; }
    bool IsOffline { get; }
    bool IsSignedIn { get; }
    bool HasPendingRequest { get; }
    float ProgressValue { get; }
    bool IsEnabled { get; }

    ISocialUser CurrentUser { get; }

    void Authenticate(Action<bool> callback);
    void SignOut(Action<bool> callback);
    void RequestProfile(string userId, Action<PlayerAccount> onLoaded);
    void Upload(string content, Action<bool> callback);
    void Upload(UploadPayload payload, Action<bool> callback);
    void Upload(Texture2D texture, Action<bool> callback);
    void PostMessage(string key, string message, Action<bool> callback);
    RouteQuery OpenSession(string name, RequestMode mode);
    LeaderboardEntry GetStats(long id, int index);
    void FetchItems(Action<SocialItem[]> callback);
}
