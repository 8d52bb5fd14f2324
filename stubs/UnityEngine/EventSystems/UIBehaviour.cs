// Stand-in for UnityEngine.UI (package): UIBehaviour, the base of the UI components. Its messages are
// protected virtual methods so that subclasses can override them; the engine stand-in calls them by
// reflection like any other message.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>True while the component is enabled on an object that is active in the hierarchy.</summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
