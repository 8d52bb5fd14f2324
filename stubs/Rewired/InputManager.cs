// Stand-in for Rewired: InputManager — the "Rewired Input Manager" component. Its asset holds the input data
// (actions, players, controller maps) in _userData; when it wakes it starts ReInput with that data, or with the
// built-in default map (UserData.CreateDefault) when the asset sets none.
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
