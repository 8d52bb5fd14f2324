using TMPro;
using UnityEngine;

public class TextClearer : MonoBehaviour, EventResponder
{
  /// <summary>
  /// Fetched in OnEnable, so the text is cleared again each time the object is enabled.
  /// </summary>
  private TextMeshPro m_text;
  [SerializeField]
  private string m_animatorTriggerName = string.Empty;

  private void OnEnable()
  {
    this.m_text = this.GetComponent<TextMeshPro>();
    this.m_text.text = string.Empty;
  }

  /// <summary>
  /// Triggers and resets leave the text unchanged.
  /// </summary>
  public void OnTriggered(AudioEventData eventData)
  {
  }

  public void Reset()
  {
  }
}
