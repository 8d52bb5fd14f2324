/// <summary>
/// Rider state of a vehicle: IsOperational is false once control is lost, IsRagdoll turns true on
/// a crash.
/// </summary>
public interface PlayerState
{
	bool IsOperational { get; }

	bool IsRagdoll { get; }
}
