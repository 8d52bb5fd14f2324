/// <summary>
/// Delegate shape for blending a float by a blend amount within min and max.
/// </summary>
public delegate float FloatBlendFunc(float value, float blend, float min, float max);
