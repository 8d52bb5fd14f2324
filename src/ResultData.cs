using Pelnevia.Downhill.Vehicle;
using UnityEngine;

/// <summary>
/// Per-run results of a vehicle; a run ends with at most one crash, since a crash ends it.
/// </summary>
public interface ResultData : ICrashInfo
{
	float TotalDistance { get; }

	float Distance => TotalDistance;

	float Crashes => Reason == CrashReason.NoCrash ? 0f : 1f;

	/// <summary>
	/// The graphics quality level the run was played with.
	/// </summary>
	int LodLevel => QualitySettings.GetQualityLevel();
}
