/// <summary>
/// The stored credentials of the social service account; implemented by PlayerProfile.
/// </summary>
public interface IPlayerProfileData
{
    string UserID2 { get; set; }

    string Password2 { get; set; }

    void ClearCredentials();
}
