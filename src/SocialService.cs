/*
 * Singleton that wraps one ISocialService and forwards every interface member to it. Initialize
 * builds a DefaultSocialService from the active config's social game ID and the settings profile,
 * cast to IPlayerProfileData. It then starts authentication at once, with OnAuthenticated as the
 * callback. OnAuthenticated writes the outcome to debug output and to the log.
 */
using UnityEngine;
using System;

public class SocialService : Singleton<SocialService>, ISocialService
{
    /// <summary>
    /// A second static accessor that returns the same singleton instance as Instance.
    /// </summary>
    public static SocialService Instance2 => Singleton<SocialService>.Instance;


    // members
    private ISocialService Service { get; set; }


    // initializations
    protected override void Initialize()
    {
        // setup latest social service
        Service = new
            DefaultSocialService(
                Pelnevia.Downhill.Config.GameConfig.ActiveConfig.socialGameID,
                (IPlayerProfileData)SettingsManager.ProfileStore.Profile);

        // authenticate automatically
        Authenticate(OnAuthenticated);
    }

    /// <summary>
    /// Receives the result of the authentication started in Initialize; no caller waits on it.
    /// </summary>
    private void OnAuthenticated(bool success)
    {
        if (success)
        {
            // On success, the display name is read from the wrapped service's CurrentUser for both
            // the debug line and the log entry.
            DebuggingOutput.AddOutput("social_user", "Social status: logged in as " + Service.CurrentUser.GetDisplayName());
            Logger.Log("User {0} authenticated.", Service.CurrentUser.GetDisplayName());
        }
        else
        {
            // On failure, the debug line and the log entry say so, and nothing is retried.
            DebuggingOutput.AddOutput("social_user", "Social status: authentication failed!");
            Logger.Log("User authentication failed!");
        }
    }

    //
    // for ISocialService
    //

    // properties
    public bool IsLoggedIn => Service.IsLoggedIn;
    public bool IsReady => Service.IsReady;
    public bool IsBusy => Service.IsBusy;
    public bool CanPost => Service.CanPost;
    public bool IsSupported => Service.IsSupported;
    public bool IsOffline => Service.IsOffline;
    public bool IsSignedIn => Service.IsSignedIn;
    public bool HasPendingRequest => Service.HasPendingRequest;
    public float ProgressValue => Service.ProgressValue;
    public bool IsEnabled => Service.IsEnabled;


    // methods

    public void Authenticate(Action<bool> callback) => Service.Authenticate(callback);
    public ISocialUser CurrentUser => Service.CurrentUser;
    public void SignOut(Action<bool> callback) => Service.SignOut(callback);
    public void RequestProfile(string userId, Action<PlayerAccount> onLoaded) => Service.RequestProfile(userId, onLoaded);
    public void Upload(string content, Action<bool> callback) => Service.Upload(content, callback);
    public void Upload(UploadPayload payload, Action<bool> callback) => Service.Upload(payload, callback);
    public void Upload(Texture2D texture, Action<bool> callback) => Service.Upload(texture, callback);
    public void PostMessage(string key, string message, Action<bool> callback) => Service.PostMessage(key, message, callback);

    /// <summary>
    /// The single-argument overload opens a session with RequestMode.Default.
    /// </summary>
    public RouteQuery OpenSession(string name) => OpenSession(name, RequestMode.Default);
    public RouteQuery OpenSession(string name, RequestMode mode) => Service.OpenSession(name, mode);

    public LeaderboardEntry GetStats(long id, int index) => Service.GetStats(id, index);
    public void FetchItems(Action<SocialItem[]> callback) => Service.FetchItems(callback);
}
