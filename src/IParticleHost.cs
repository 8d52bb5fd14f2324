/// <summary>
/// Receives the ground sampler of the track region the vehicle is in.
/// </summary>
public interface IParticleHost
{
	GroundSampler GroundSurface { set; }
}
