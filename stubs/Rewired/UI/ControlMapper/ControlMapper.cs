// Stand-in for Rewired: Rewired.UI.ControlMapper — the remapping screen. src only imports the namespace and never
// opens the screen, so the component has no behaviour here.
using UnityEngine;

namespace Rewired.UI.ControlMapper
{
    public class ControlMapper : MonoBehaviour
    {
    }
}
