/*
 * Base window component holding a CanvasGroup and an open flag; Start calls InitializeWindow.
 */
using UnityEngine;


public partial class WindowBase : MonoBehaviour
{
    [SerializeField]
    protected CanvasGroup m_windowGroup;

    protected bool IsOpen;
    private bool m_doingFlateStart;

    private void Start()
    {
        InitializeWindow();
    }
}
