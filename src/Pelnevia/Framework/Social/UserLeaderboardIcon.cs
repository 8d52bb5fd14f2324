namespace Pelnevia.Framework.Social
{
    /// <summary>
    /// The badge the backend shows beside a user on the leaderboards. Each name is also the name of
    /// its sprite under GUI/Sprites/LeaderboardIcons/.
    /// </summary>
    public enum UserLeaderboardIcon
    {
        None = 0,
        Developer = 1,
        Tester = 2,
        Backer = 3
    }
}
