/*
 * Graphics preset choices: Custom at 0, then Lowest to High at 1 to 4.
 */
namespace Pelnevia.Downhill.Config
{
    public enum QualityPreset_LOCA
    {
        OPTIONS_CUSTOM = 0,
		OPTIONS_LOWEST = 1,
		OPTIONS_LOW    = 2,
		OPTIONS_MEDIUM = 3,
		OPTIONS_HIGH   = 4
    }
}
