/*
 * Runs a route of ordered Checkpoint sections, some of which have spawn points. StartRoute resets
 * the indexes, subscribes to checkpoint-crossed events and starts a per-frame coroutine. Each
 * crossing advances to the following checkpoint; crossing a spawn checkpoint makes it current and
 * raises SectionReached. StopRoute, also called from Hide and OnDisable, unsubscribes and
 * deactivates every section. The CurrentSection setter jumps straight to the nth spawn section.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

using Pelnevia.Downhill;
using UnityEngine.Serialization;

public class TrackRoute : MonoBehaviour
{
  /// <summary>
  /// Route order matters: index 0 is the start, and the gizmo lines and section advancing follow
  /// array order.
  /// </summary>
  public Checkpoint[] Sections;
  [SerializeField]
  private TrackRouteInfo m_trackRouteInfo;
  [SerializeField]
  private string m_trackRouteID;
  [SerializeField]
  private string m_trackRouteNameLocaKey;
  [FormerlySerializedAs("m_routeGizmoColor")]
  [SerializeField]
  private Color m_routeColor;
  [SerializeField]
  private EnvironmentSettings m_lightSettingsDay;
  [SerializeField]
  private EnvironmentSettings m_lightSettingsNight;
  /// <summary>
  /// Counts spawn sections reached, starting at 0; it is not an index into Sections.
  /// </summary>
  private int m_currentSection;
  /// <summary>
  /// Index of the checkpoint that must be crossed next; equal to Sections.Length once the route is
  /// done.
  /// </summary>
  private int m_nextIndex;
  /// <summary>
  /// Index in Sections of the spawn checkpoint the player last reached.
  /// </summary>
  private int m_currentIndex;
  /// <summary>
  /// Index of the next spawn checkpoint after the current one, or -1 when none is left.
  /// </summary>
  private int m_upcomingIndex;
  /// <summary>
  /// Cached on first use by UpdateRouteInfo, so Count does not allocate a new delegate on every
  /// call.
  /// </summary>
  private static System.Func<Checkpoint, bool> s_isSpawnSection;
  private bool m_running;

  public bool IsFinished { get; private set; }

  public TrackRouteInfo RouteInfo => this.m_trackRouteInfo;

  public string RouteId => this.m_trackRouteID;

  public string RouteNameKey => this.m_trackRouteNameLocaKey;

  public Color RouteColor => this.m_routeColor;

  public void Show() => this.gameObject.SetActive(true);

  public void Hide()
  {
    this.StopRoute();
    this.gameObject.SetActive(false);
  }

  public void ApplyLightSettings(bool isNight)
  {

    // If the light settings for the chosen time are missing, the other set has already been
    // deactivated before the exception is caught and logged.
    try
    {
      if (!isNight)
      {
        if (this.m_lightSettingsNight != null)
          this.m_lightSettingsNight.Deactivate();
        this.m_lightSettingsDay.ApplyEnvironment();
      }
      else
      {
        if (this.m_lightSettingsDay != null)
          this.m_lightSettingsDay.Deactivate();
        this.m_lightSettingsNight.ApplyEnvironment();
      }
    }
    catch (System.NullReferenceException ex)
    {
      Logger.LogWarning(this, LogLevel.Warning, "Missing LightSettings - cannot apply lights!");
    }

  }

  public int CurrentSection
  {
    get => this.m_currentSection;
    // The value counts spawn sections from 0. With spawns at indexes 0, 3 and 5, value 1 gives
    // current index 3, next index 4 (activated) and upcoming index 5.
    set
    {
      this.DeactivateAll();
      int num = 0;
      for (int index = 0; index < this.Sections.Length; ++index)
      {
        if (this.Sections[index].HasSpawnPoint)
        {
          if (num == value)
          {
            this.m_currentIndex = index;
            this.m_upcomingIndex = this.FindNextSpawnSection();
            if (index < this.Sections.Length - 1)
            {
              this.m_nextIndex = index + 1;
              this.Sections[this.m_nextIndex].SetActiveGroup(true);
            }
            else
              this.m_nextIndex = index;
            this.m_currentSection = value;
            return;
          }
          ++num;
        }
      }
      // Reached only when value is negative or not below the number of spawn sections.
      throw new ArgumentOutOfRangeException("Setting to invalid section number!");
    }
  }

  private void DeactivateAll()
  {
    int index;
    for (index = 0; index < this.Sections.Length; ++index)
      this.Sections[index].SetActiveGroup(false);
  }

  private void Start() => this.DeactivateAll();

  private void OnDisable() => this.StopRoute();

  /// <summary>
  /// Assumes section 0 is the starting spawn and that at least two sections exist, since
  /// Sections[1] is activated directly.
  /// </summary>
  public void StartRoute()
  {
    this.gameObject.SetActive(true);
    this.IsFinished = false;
    this.m_currentSection = 0;
    this.m_nextIndex = 1;
    this.m_currentIndex = 0;
    this.m_upcomingIndex = this.FindNextSpawnSection();
    EventBus.AddListener(GameEvent.CheckpointCrossed, new UnityAction(this.OnCheckpointReached));
    this.DeactivateAll();
    this.Sections[1].SetActiveGroup(true);
    this.m_running = true;
    // The coroutine runs until m_running is cleared, checking it once per frame.
    this.StartCoroutine(this.UpdateUpcomingSection());
  }

  public void StopRoute()
  {
    // Clearing the flag ends the coroutine at its next loop check.
    this.m_running = false;
    this.DeactivateAll();
    // A new delegate for the same instance method compares equal, so this removes the listener
    // added in StartRoute.
    EventBus.RemoveListener(GameEvent.CheckpointCrossed, new UnityAction(this.OnCheckpointReached));
  }

  /// <summary>
  /// Activates the checkpoint after the current one. If that checkpoint has no spawn point, the
  /// following sections are deactivated one by one, stopping after the first one without a spawn
  /// point.
  /// </summary>
  public void ActivateNextSection()
  {
    this.m_nextIndex = this.m_currentIndex + 1;
    if (this.m_nextIndex >= this.Sections.Length)
      return;
    this.Sections[this.m_nextIndex].SetActiveGroup(true);
    if (this.Sections[this.m_nextIndex].HasSpawnPoint)
      return;
    for (int index = this.m_nextIndex + 1; index < this.Sections.Length; ++index)
    {
      this.Sections[index].SetActiveGroup(false);
      if (!this.Sections[index].HasSpawnPoint)
        break;
    }
  }

  /// <summary>
  /// Sends Activate to the upcoming spawn section on every frame while running, not just once on
  /// arrival.
  /// </summary>
  private IEnumerator UpdateUpcomingSection()
  {
    while (this.m_running)
    {
      if (this.m_upcomingIndex >= 0)
        this.Sections[this.m_upcomingIndex].DispatchGroupCommand(Checkpoint.GroupCommand.Activate);
      yield return null;
    }
  }

  public Checkpoint GetCurrentSection() => this.Sections[this.m_currentIndex];

  /// <summary>
  /// Ignores the event until the next checkpoint reports passed. From index 3 with next 4, crossing
  /// 4 activates 5. Crossing spawn 5 resets 3, makes 5 current and finds the following spawn.
  /// </summary>
  private void OnCheckpointReached()
  {
    if (this.m_nextIndex >= this.Sections.Length || !this.Sections[this.m_nextIndex].IsPassed)
      return;
    bool flag = false;
    this.Sections[this.m_nextIndex].SetActiveGroup(false);
    if (this.Sections[this.m_nextIndex].HasSpawnPoint)
    {
      this.Sections[this.m_currentIndex].DispatchGroupCommand(Checkpoint.GroupCommand.Reset);
      ++this.m_currentSection;
      this.m_currentIndex = this.m_nextIndex;
      this.m_upcomingIndex = this.FindNextSpawnSection();
      this.Sections[this.m_currentIndex].DispatchGroupCommand(Checkpoint.GroupCommand.Deactivate);
      if (this.m_upcomingIndex >= 0)
        this.Sections[this.m_upcomingIndex].DispatchGroupCommand(Checkpoint.GroupCommand.Activate);
      flag = true;
    }
    ++this.m_nextIndex;
    if (this.m_nextIndex < this.Sections.Length)
      this.Sections[this.m_nextIndex].SetActiveGroup(true);
    else
      this.IsFinished = true;
    if (!flag)
      return;
    // Raised only for spawn checkpoints, not for every checkpoint crossed.
    EventBus.Trigger(GameEvent.SectionReached);
  }

  /// <summary>
  /// Searches strictly after m_currentIndex, so it depends on m_currentIndex having been updated
  /// first.
  /// </summary>
  private int FindNextSpawnSection()
  {
    for (int index = this.m_currentIndex + 1; index < this.Sections.Length; ++index)
    {
      if (this.Sections[index].HasSpawnPoint)
        return index;
    }
    return -1;
  }

  public void UpdateRouteInfo(string trackId)
  {
    Checkpoint[] sections = this.Sections;
    if (TrackRoute.s_isSpawnSection == null)
        TrackRoute.s_isSpawnSection = new Func<Checkpoint, bool>(TrackRoute.IsSpawnSection);
    // Counts every section with a spawn point, including the start, to size the route info.
    int num = sections.Count<Checkpoint>(s_isSpawnSection);
    this.m_trackRouteInfo = new TrackRouteInfo(num, this.m_trackRouteID, trackId, this.m_trackRouteNameLocaKey);
  }

  /// <summary>
  /// Draws lines between consecutive sections in the route colour with alpha forced to 1, skipping
  /// any pair whose later entry is null.
  /// </summary>
  private void OnDrawGizmosSelected()
  {
    if (this.Sections.Length <= 0)
      return;
    Color routeColor = this.m_routeColor;
    routeColor.a = 1f;
    Gizmos.color = routeColor;
    for (int index = 1; index < this.Sections.Length; ++index)
    {
      if (this.Sections[index] != null)
        Gizmos.DrawLine(this.Sections[index - 1].transform.position, this.Sections[index].transform.position);
    }
  }

  private static bool IsSpawnSection(Checkpoint section) => section.HasSpawnPoint;
}
