/*
 * Builds a spawn source from two factories. One instantiates the bike prefab and combines the
 * active vehicle's mesh into it. The other instantiates the ragdoll prefab, binds a source skin
 * onto it and copies the source pose. InstantiatePrefab reads the mesh name that
 * ProducePhysicsModel stores in a field, so that name must be set before the combining call.
 */
using Pelnevia.Downhill.Config;
using Pelnevia.Downhill.Vehicle.Configuration;
using UnityEngine;

public class RagdollSpawner {
    private string[] m_meshNames;

    public ISpawnSource CreateSpawnSource(int modelIndex) {
        ISpawnSource result = new VehicleVisualController(
            profile => ProducePhysicsModel(profile, modelIndex),
            ProduceRagdollModel);
        return result;
    }

    private GameObject ProducePhysicsModel(PlayerProfile res, int modelIndex) {
        VehicleConfiguration config = GameConfig.ActiveConfig.vehicleDB.GetVehicleConfigOrFirst(res.Customization.ActiveVehicle);
        m_meshNames = new string[] {config.mesh.name};
        var dummyModel = InstantiatePrefab(false);
        var template = dummyModel.GetComponent<IVehicleMotor>();
        var physicsModel = dummyModel.GetComponent<IVehicleController>();

        physicsModel.Attach(template, config.locomotionParameter,
            modelIndex);
        // The cached renderers are the ones under the MeshMerger2 object, read after its meshes
        // were combined during instantiation.
        physicsModel.CacheRenderers(dummyModel.GetComponentInChildren<MeshMerger2>().
            GetComponentsInChildren<Renderer>());

        dummyModel.transform.position = CameraConstants.Zero;
        dummyModel.transform.rotation = Quaternion.identity;
        return dummyModel;
    }

    private GameObject ProduceRagdollModel(Transform source) {
        var skin = source.GetComponentInChildren<SkinnedMeshRenderer>();
        var ragdoll = InstantiatePrefab(true, skin);
        // The pose is copied from the source before the ragdoll's root is placed.
        RagdollBoneCopier.CopyPose(source, ragdoll.transform);
        ragdoll.transform.position = CameraConstants.Zero;
        ragdoll.transform.rotation = Quaternion.identity;
        return ragdoll;
    }
    
    private GameObject InstantiatePrefab(bool fileNameResolved) => InstantiatePrefab(fileNameResolved, null);

    /// <summary>
    /// true selects the ragdoll prefab and, given a skin, rebinds that skin through MeshMerger.
    /// Otherwise MeshMerger2 combines the meshes named in m_meshNames.
    /// </summary>
    private GameObject InstantiatePrefab(bool fileNameResolved, SkinnedMeshRenderer ragdollSkin)
    {
        var source = Resources.Load<GameObject>(fileNameResolved ? PrefabPaths.RagDollPrefabPath : PrefabPaths.BikePrefabPath);
        var prefab = Object.Instantiate(source);
        if (!fileNameResolved || ragdollSkin == null) {
            var model = prefab.GetComponentInChildren<MeshMerger2>();
            model.CombineMeshes(m_meshNames);
        }
        else {
            var ragdoll = prefab.GetComponentInChildren<MeshMerger>();
            ragdoll.Attach(ragdollSkin);
        }

        return prefab;
    }
}
