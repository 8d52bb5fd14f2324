using UnityEngine;
using UnityEngine.Profiling;

/// <summary>
/// Estimates frame rate by measuring the amount of average dts
/// </summary>
public class FpsCounter : MonoBehaviour
{
    FloatSpring spring;

    public int CurrentFps
    {
        // The spring holds a smoothed frame time in seconds, so 1 divided by 0.016 gives about 63
        // fps.
        get { return Mathf.RoundToInt(1f/ spring.GetValue()); }
    }

    void Start()
    {
        spring = new FloatSpring();
        // Starts at 0.016 s, roughly 60 fps, so the first readings are not a division by zero.
        spring.Initialize(300, 0.016f);
    }

    void Update()
    {
        spring.Step(GameTime.GetDeltaTime());
    }
}
