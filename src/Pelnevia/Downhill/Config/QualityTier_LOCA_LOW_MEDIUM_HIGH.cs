/*
 * Three quality tiers numbered 1 to 3; a default-initialised value matches none of them.
 */
namespace Pelnevia.Downhill.Config
{
    public enum QualityTier_LOCA_LOW_MEDIUM_HIGH
    {
        OPTIONS_LOW    = 1,
		OPTIONS_MEDIUM = 2,
		OPTIONS_HIGH   = 3
    }
}
