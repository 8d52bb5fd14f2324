/// <summary>
/// The stored credentials of the social service account; implemented by PlayerProfile.
/// </summary>
public interface IPlayerProfileData
{
    string UserID { get; set; }

    string Password { get; set; }

    void ClearCredentials();
}
