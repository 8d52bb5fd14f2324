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
  /// A trigger clears the text; a reset leaves it unchanged.
  /// </summary>
  public void OnTriggered(AudioEventData eventData)
  {
    this.m_text.text = string.Empty;
  }

  public void Reset()
  {
  }
}
