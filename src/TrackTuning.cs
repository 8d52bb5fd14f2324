/// <summary>
/// Holds fixed tuning values as compile-time constants, plus a Radius that the constructor sets to
/// 32 and that only the class itself can change afterwards.
/// </summary>
public class TrackTuning
{
  public const float UnitScale = 1f;
  public const float MinStep = 0.125f;
  public const int SampleCount = 32;
  public const int TextureSize = 256;
  public const float Threshold = 0.25f;
  public const int Seed = 1781278;
  public const bool Enabled = true;
  public const float PositionTolerance = 0.05f;
  public const float RotationTolerance = 0.05f;
  public const float MaxDistance = 40f;
  public const int WeightCount = 8;
  public const int BufferSize = 128;

  public float Radius { get; private set; }

  public TrackTuning() => this.Radius = 32f;
}
