// Stand-in for Rewired: Rewired.Integration.UnityUI.RewiredStandaloneInputModule — the UI input module that reads
// its navigation and submit actions through Rewired. Each frame, on the current EventSystem, it sends a move
// (the horizontal/vertical actions past a 0.6 dead zone; held, it repeats after repeatDelay, then
// m_InputActionsPerSecond times a second) or else a submit (the submit action pressed) to the selected object.
// Pointer clicks go through the UI stand-in (UnityEngine.UI.UIInput).
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rewired.Integration.UnityUI
{
    public class RewiredStandaloneInputModule : MonoBehaviour
    {
        [SerializeField] private string m_HorizontalAxis = "UI_Horizontal";
        [SerializeField] private string m_VerticalAxis = "UI_Vertical";
        [SerializeField] private string m_SubmitButton = "UI_Submit";
        [SerializeField] private float m_InputActionsPerSecond = 10f;
        [SerializeField] private float m_RepeatDelay;
        [SerializeField] private int[] m_RewiredPlayerIds = { 0 };

        public string horizontalAxis { get => m_HorizontalAxis; set => m_HorizontalAxis = value; }
        public string verticalAxis { get => m_VerticalAxis; set => m_VerticalAxis = value; }
        public float repeatDelay { get => m_RepeatDelay; set => m_RepeatDelay = value; }

        private Vector2 m_LastMove;
        private float m_NextMoveTime;

        private void Update()
        {
            EventSystem system = GetComponent<EventSystem>();
            if (system == null || system != EventSystem.current || !ReInput.isReady)
            {
                return;
            }
            Vector2 move = Vector2.zero;
            bool submit = false;
            foreach (int id in m_RewiredPlayerIds)
            {
                Player player = ReInput.players.GetPlayer(id);
                if (player == null)
                {
                    continue;
                }
                move.x += player.GetAxisRaw(m_HorizontalAxis);
                move.y += player.GetAxisRaw(m_VerticalAxis);
                submit |= player.GetButtonDown(m_SubmitButton);
            }
            GameObject selected = system.currentSelectedGameObject;
            if (!SendMove(system, selected, move) && submit)
            {
                EventHandlers.Execute<ISubmitHandler>(selected, h => h.OnSubmit(new BaseEventData(system)));
            }
        }

        private bool SendMove(EventSystem system, GameObject selected, Vector2 move)
        {
            MoveDirection dir = MoveDirection.None;
            if (move.magnitude >= 0.6f)
            {
                dir = Mathf.Abs(move.x) > Mathf.Abs(move.y) ? (move.x > 0f ? MoveDirection.Right : MoveDirection.Left) : (move.y > 0f ? MoveDirection.Up : MoveDirection.Down);
            }
            if (dir == MoveDirection.None)
            {
                m_LastMove = Vector2.zero;
                return false;
            }
            float now = Time.unscaledTime;
            bool newMove = Vector2.Dot(move, m_LastMove) <= 0f;
            if (!newMove && now < m_NextMoveTime)
            {
                return false;
            }
            m_NextMoveTime = now + (newMove ? m_RepeatDelay : 1f / m_InputActionsPerSecond);
            m_LastMove = move;
            AxisEventData data = new AxisEventData(system) { moveDir = dir };
            EventHandlers.Execute<IMoveHandler>(selected, h => h.OnMove(data));
            return true;
        }
    }
}
