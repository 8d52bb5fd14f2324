/*
 * Crash reasons grouped by numeric range: 0 and 1, then 10 to 13, then 20 to 26, with 99 as
 * Unknown.
 */
namespace Pelnevia.Downhill.Vehicle
{
    public enum CrashReason
    {
        /// <summary>
        /// Being 0, this is the value of a default CrashReason.
        /// </summary>
        NoCrash           =  0,
        LostControl       =  1,
        OutOfBounds       = 10,
        ObstacleHit       = 11,
        ExternalTrigger   = 12,
        Water             = 13,

        FallHeight        = 20,
        FallTime          = 21,
        ExtremSlope       = 22,
        BottomOut         = 23,
        BackwardMovement  = 24,
        FallImpact        = 25,
        HardSlide         = 26,

        Unknown           = 99
    }
}
