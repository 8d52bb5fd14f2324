/// <summary>
/// How a leaderboard session is opened; Default reads the backend on every request.
/// </summary>
public enum RequestMode
{
    Default = 0
}
