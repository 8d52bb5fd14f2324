// Stand-in for Rewired: InputManager — the "Rewired Input Manager" component. Its asset holds the input data
// (actions, players, controller maps) in _userData; when it wakes it starts ReInput with that data.
using Rewired.Data;
using UnityEngine;

namespace Rewired
{
    public class InputManager : MonoBehaviour
    {
        [SerializeField] private UserData _userData;

        private void Awake()
        {
            ReInput.Initialize(_userData);
        }
    }
}
