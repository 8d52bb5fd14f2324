/// <summary>
/// Per-run race status; Begin and End bracket a run.
/// </summary>
public interface IRaceState
{
	bool IsAirborne { get; }

	bool IsCrashed { get; }

	int Checkpoint { get; }

	void Begin();

	void End();
}
