/*
 * Sets a target GameObject to a chosen active state when triggered. With m_reset on, OnEnable and
 * Reset put the target back into the opposite state; with it off, they leave it alone.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameObjectToggle : MonoBehaviour, EventResponder
{
  [SerializeField]
  private bool m_reset;
  [SerializeField]
  private GameObject m_target;
  [SerializeField]
  private bool m_stateWhenTriggered = true;

  private void OnEnable()
  {
    if (!this.m_reset)
      return;
    this.m_target.SetActive(!this.m_stateWhenTriggered);
  }

  public void OnTriggered(AudioEventData eventData) => this.m_target.SetActive(this.m_stateWhenTriggered);

  public void Reset()
  {
    if (!this.m_reset)
      return;
    this.m_target.SetActive(!this.m_stateWhenTriggered);
  }
}
