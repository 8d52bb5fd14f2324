// Stand-in for the Stomt feedback widget (third-party asset): StomtPopup and StomtAPI. Plain stand-ins
// that keep what they receive: the popup keeps whether the widget is shown and raises its static
// open/close events, the API keeps the custom key/value pairs. Nothing is sent to the Stomt service.
using System.Collections.Generic;
using UnityEngine;

namespace Stomt
{
    public delegate void StomtAction();

    public class StomtPopup : MonoBehaviour
    {
        public static event StomtAction OnWidgetOpen;
        public static event StomtAction OnWidgetClosed;

        static StomtPopup()
        {
            EngineLoop.OnReset += () =>
            {
                OnWidgetOpen = null;
                OnWidgetClosed = null;
            };
        }

        /// <summary>Stand-in only: whether the widget is shown.</summary>
        public bool IsWidgetShown { get; private set; }

        public void ShowWidget()
        {
            IsWidgetShown = true;
            if (OnWidgetOpen != null)
            {
                OnWidgetOpen();
            }
        }

        public void HideWidget()
        {
            IsWidgetShown = false;
            if (OnWidgetClosed != null)
            {
                OnWidgetClosed();
            }
        }
    }

    public class StomtAPI : MonoBehaviour
    {
        /// <summary>Stand-in only: the custom pairs added so far (a repeated key keeps the last value).</summary>
        public readonly Dictionary<string, string> CustomKeyValuePairs = new Dictionary<string, string>();

        public void AddCustomKeyValuePair(string key, string value)
        {
            CustomKeyValuePairs[key] = value;
        }
    }
}
