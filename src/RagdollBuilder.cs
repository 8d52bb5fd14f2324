/*
 * Assembles a ragdoll slot from a model index, the current player profile and a spawn source built
 * by the given spawner.
 */
using UnityEngine;

public class RagdollBuilder {
    public IRagdoll Build(int modelIndex, RagdollSpawner fabricator) {
        IRagdoll result = new VehicleSlot(modelIndex,
            PassRequiredResources(modelIndex),
            fabricator.CreateSpawnSource(modelIndex));
        return result;
    }

    /// <summary>
    /// Returns the stored profile, whatever the model index.
    /// </summary>
    private PlayerProfile PassRequiredResources(int modelIndex) {
        return SettingsManager.ProfileStore.Profile;
    }
}
