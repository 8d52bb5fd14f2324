using UnityEngine;

/// <summary>
/// The last samples of a Vector3 (see DampedValue), for example a camera offset averaged over the
/// last physics steps.
/// </summary>
public class DampedVector3 : DampedValue<Vector3>
{
    protected override Vector3 Add(Vector3 a, Vector3 b)
    {
        return a + b;
    }

    protected override Vector3 Scale(Vector3 value, float factor)
    {
        return value * factor;
    }
}
