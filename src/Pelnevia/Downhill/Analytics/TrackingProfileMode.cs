/*
 * Serializable tracking profile modes in two numbered groups: 0 to 3, then High at 10 and 11.
 */
namespace Pelnevia.Downhill.Analytics
{
    [System.Serializable()]
    public enum TrackingProfileMode
    {
        Normal               = 00,
        Menu                 = 01,
        Gameplay             = 02,

        PlayerPaths          = 03,

        High                 = 10,
        HighWithPlayerPaths  = 11
    }
}
