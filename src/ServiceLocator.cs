using UnityEngine;

/// <summary>
/// Lazily created holder of one ragdoll builder and one spawner.
/// </summary>
public class ServiceLocator {
    private static ServiceLocator s_instance;

    private RagdollBuilder m_builder;
    private RagdollSpawner m_spawner;

    private ServiceLocator() {
        s_instance = this;
        m_builder = new RagdollBuilder();
        m_spawner = new RagdollSpawner();
    }

    /// <summary>
    /// The constructor stores itself in s_instance, so later reads reuse it. CreateRagdoll reads
    /// s_instance only after Instance has been evaluated.
    /// </summary>
    private static ServiceLocator Instance => s_instance ?? new ServiceLocator();

    public static IRagdoll CreateRagdoll(int modelIndex) {
        return Instance.m_builder.Build(modelIndex, s_instance.m_spawner);
    }
}
