/// <summary>
/// A user of the social service.
/// </summary>
public interface ISocialUser
{
    string GetDisplayName();
}
