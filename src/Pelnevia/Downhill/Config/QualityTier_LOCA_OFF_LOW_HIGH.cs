/*
 * Off, Low and High tiers; High keeps 3 as in the other tier enums.
 */
namespace Pelnevia.Downhill.Config
{
    public enum QualityTier_LOCA_OFF_LOW_HIGH
    {
        OPTIONS_OFF  = 0,
		OPTIONS_LOW  = 1,
		OPTIONS_HIGH = 3
    }
}
