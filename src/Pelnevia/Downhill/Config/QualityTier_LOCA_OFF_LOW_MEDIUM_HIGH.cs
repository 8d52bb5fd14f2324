/*
 * Four quality tiers, from Off at 0 through High at 3.
 */
namespace Pelnevia.Downhill.Config
{
    public enum QualityTier_LOCA_OFF_LOW_MEDIUM_HIGH
    {
        OPTIONS_OFF    = 0,
		OPTIONS_LOW    = 1,
		OPTIONS_MEDIUM = 2,
		OPTIONS_HIGH   = 3
    }
}
