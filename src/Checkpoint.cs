using UnityEngine;

/// <summary>
/// Checkpoint component.
/// </summary>
public class Checkpoint : PlayerTriggerBase
{
    /// <summary>
    /// Indicates whether this component represents a spawn point or checkpoint only.
    /// </summary>
    [SerializeField]
    private bool m_hasSpawnPoint;

    /// <summary>
    /// Game object containing components that are only enabled when this checkpoint becomes active.
    /// </summary>
    [SerializeField]
    private GameObject m_enabledWhenActiveGroup;

    [SerializeField]
    [HideInInspector]
    private Transform m_spawnTransform;

    private IMenuActions[] m_sectionTimeDisplays;

    [HideInInspector]
    public TrackRoute Route;

    private bool m_isActiveCheckpoint;

    public enum GroupCommand
    {
        Reset,
        Activate,
        Deactivate
    };

    protected override Color GetGizmoColor()
    {
        return Route != null ? Route.RouteColor : Color.white;
    }

    protected override string GetIconName()
    {
        if (Route != null && Route.Sections != null && Route.Sections.Length > 0)
        {
            // The first section is the start and the last is the finish. A single-section route
            // shows as the start.
            if (Route.Sections[0] == this)
                return "checkpoint_start.png";

            if (Route.Sections[Route.Sections.Length - 1] == this)
                return "checkpoint_finish.png";

            if (m_hasSpawnPoint)
                return "checkpoint_respawn.png";

            return "checkpoint_waypoint.png";
        }
        return "checkpoint_generic.png";
    }

    public bool IsPassed { get; private set; }

    public bool HasSpawnPoint
    {
        get { return m_hasSpawnPoint; }
    }

    public Transform SpawnPoint
    {
        get
        {
            // If the spawn point was not created...
            if (m_spawnTransform == null)
            {
                // ...create it
                EnsureSpawnTransform();
            }

            return m_spawnTransform;
        }
    }

    protected override void Initialize()
    {
        if (m_hasSpawnPoint)
        {
            // A spawn checkpoint needs at least one child time display; without one it is demoted
            // to a plain checkpoint.
            m_sectionTimeDisplays = GetComponentsInChildren<IMenuActions>();
            if (m_sectionTimeDisplays == null || m_sectionTimeDisplays.Length == 0)
            {
                m_hasSpawnPoint = false;
                Logger.Log(this, LogLevel.Warning, "Invalid checkpoint: Missing ISceneTimeDisplay component in children! Checkpoint disabled...");
            }
        }
    }

    protected override void ResetState()
    {
        IsPassed = false;
        // Resetting restores trigger mode so the checkpoint can be crossed again.
        m_collider.isTrigger = true;
    }

    /// <summary>
    /// Sets the activation status of this checkpoint.
    /// </summary>
    /// <param name="activate"> True if the checkpoint becomes active; otherwise, the checkpoint is deactivated.</param>
    public void SetActiveGroup(bool activate)
    {
        // Unity's equality makes this false once the object has been destroyed, so the collider is
        // not touched after destruction.
        if (this != null)
        {
            SetColliderEnabled(activate);
        }

        // Deactivating clears the passed state, so the checkpoint counts again when reactivated.
        if (!activate)
        {
            IsPassed = false;
        }

        // Displays are null when there is no spawn point or Initialize has not run.
        if (m_sectionTimeDisplays != null)
        {
            if (activate)
            {
                for (int i = 0; i < m_sectionTimeDisplays.Length; i++)
                {
                    m_sectionTimeDisplays[i].Show();
                } // for
            }
            else
            {
                for (int i = 0; i < m_sectionTimeDisplays.Length; i++)
                {
                    m_sectionTimeDisplays[i].Hide();
                } // for
            }
        }

        if (m_enabledWhenActiveGroup != null)
            m_enabledWhenActiveGroup.SetActive(activate);

        m_isActiveCheckpoint = activate;
    }

    public override void OnPlayerEnter(int index, bool isFirstEnter)
    {
        // Only the first crossing after a reset raises the event; later entries are ignored.
        if (IsPassed)
            return;

        IsPassed = true;
        EventBus.Trigger(GameEvent.CheckpointCrossed); // Sends a game event to check for progress.
    }

    /// <summary>
    /// Adds a game object called 'SpawnTransform' to this checkpoint instance and sets it up.
    /// </summary>
    public void EnsureSpawnTransform()
    {
        if (m_spawnTransform == null)
        {
            GameObject spawnTransformGameObject = new GameObject("SpawnTransform");
            m_spawnTransform = spawnTransformGameObject.transform;
            // The default spawn sits 1 unit below and 0.5 units to the left of the checkpoint in
            // world space.
            m_spawnTransform.position = transform.position + Vector3.down + Vector3.left * 0.5f;
        }

        // Flags and parenting are reapplied even when the transform already exists; world position
        // is kept while parenting.
        m_spawnTransform.gameObject.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector;
        m_spawnTransform.SetParent(transform, true);
    }

    /// <summary>
    /// Forwards a command to all scene time displays.
    /// </summary>
    /// <param name="command">The command to forward.</param>
    public void DispatchGroupCommand(GroupCommand command)
    {
        // Assumes the displays array is set. It stays null unless Initialize found displays on a
        // spawn checkpoint.
        switch (command)
        {
            case GroupCommand.Reset:
                for (int i = 0; i < m_sectionTimeDisplays.Length; i++)
                {
                    m_sectionTimeDisplays[i].Hide();
                } // for
                break;
            case GroupCommand.Activate:
                for (int i = 0; i < m_sectionTimeDisplays.Length; i++)
                {
                    m_sectionTimeDisplays[i].UpdateRunningTime();
                } // for
                break;
            case GroupCommand.Deactivate:
                for (int i = 0; i < m_sectionTimeDisplays.Length; i++)
                {
                    m_sectionTimeDisplays[i].ShowSectionResult();
                } // for
                break;
        }
    }
}
