/// <summary>
/// The last samples of a float (see DampedValue): GetValue is their mean, GetTotal their sum;
/// Step adds a sample. For example the mean frame time of the last 300 frames.
/// </summary>
public class FloatSpring : DampedValue<float>
{
    public void Step(float value)
    {
        Push(value);
    }

    public float GetValue()
    {
        return GetAverage();
    }

    public float GetTotal()
    {
        return GetSum();
    }

    protected override float Add(float a, float b)
    {
        return a + b;
    }

    protected override float Scale(float value, float factor)
    {
        return value * factor;
    }
}
