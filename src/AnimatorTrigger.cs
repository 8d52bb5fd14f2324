/*
 * Drives an Animator from event triggers. OnEnable caches the Animator and hashes both the
 * configured trigger name and "Reset". OnTriggered clears the Reset trigger and fires the
 * configured one, while Reset does the opposite.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimatorTrigger : MonoBehaviour, EventResponder
{
  [SerializeField]
  private string m_animatorTriggerName = string.Empty;
  private Animator m_animator;
  private int m_triggerHash;
  /// <summary>
  /// Shared by every instance; 0 means not yet hashed, so only the first OnEnable computes it.
  /// </summary>
  private static int s_resetHash = 0;

  private void OnEnable()
  {
    if (AnimatorTrigger.s_resetHash == 0)
      AnimatorTrigger.s_resetHash = Animator.StringToHash("Reset");
    this.m_animator = this.GetComponent<Animator>();
    this.m_triggerHash = Animator.StringToHash(this.m_animatorTriggerName);
  }

  public void OnTriggered(AudioEventData eventData)
  {
    this.m_animator.ResetTrigger(AnimatorTrigger.s_resetHash);
    this.m_animator.SetTrigger(this.m_triggerHash);
  }

  public void Reset()
  {
    // Returns early while no Animator has been cached, for example before OnEnable has run.
    if (this.m_animator == null)
      return;
    this.m_animator.ResetTrigger(this.m_triggerHash);
    this.m_animator.SetTrigger(AnimatorTrigger.s_resetHash);
  }
}
