/// <summary>
/// The easing curves of TweenFactory: how a tween moves from its start to its end value over
/// time (Pelnevia.Utils.MathematicalFunctions.EaseFunctions has the formulas).
/// </summary>
public enum EaseCurves
{
    Linear,
    Smooth,
    InOutSine,
    InOutQuad,
    OutQuad,
    OutCubic,
    InCubic,
    OutBack,
}
