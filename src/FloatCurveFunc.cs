/// <summary>
/// Delegate shape for mapping a float to another float within min and max.
/// </summary>
public delegate float FloatCurveFunc(float value, float min, float max);
