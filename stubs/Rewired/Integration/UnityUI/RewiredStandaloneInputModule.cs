// Stand-in for Rewired: Rewired.Integration.UnityUI.RewiredStandaloneInputModule — the UI input module that reads
// its navigation and submit/cancel actions through Rewired. It keeps its settings; selecting and clicking UI
// objects is done by the game's own InputAction2 bridge and by the UI stand-in (UnityEngine.UI.UIInput), which
// has no navigation to drive.
using UnityEngine;

namespace Rewired.Integration.UnityUI
{
    public class RewiredStandaloneInputModule : MonoBehaviour
    {
        [SerializeField] private string m_HorizontalAxis = "UI_Horizontal";
        [SerializeField] private string m_VerticalAxis = "UI_Vertical";
        [SerializeField] private string m_SubmitButton = "UI_Submit";
        [SerializeField] private string m_CancelButton = "UI_Cancel";
        [SerializeField] private float m_InputActionsPerSecond = 10f;
        [SerializeField] private float m_RepeatDelay;
        [SerializeField] private int[] m_RewiredPlayerIds = { 0 };

        public string horizontalAxis { get => m_HorizontalAxis; set => m_HorizontalAxis = value; }
        public string verticalAxis { get => m_VerticalAxis; set => m_VerticalAxis = value; }
        public string submitButton { get => m_SubmitButton; set => m_SubmitButton = value; }
        public string cancelButton { get => m_CancelButton; set => m_CancelButton = value; }
        public float inputActionsPerSecond { get => m_InputActionsPerSecond; set => m_InputActionsPerSecond = value; }
        public float repeatDelay { get => m_RepeatDelay; set => m_RepeatDelay = value; }
        public int[] rewiredPlayerIds { get => (int[])m_RewiredPlayerIds.Clone(); set => m_RewiredPlayerIds = value == null ? new int[0] : (int[])value.Clone(); }
    }
}
