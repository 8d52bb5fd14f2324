using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Pelnevia.Downhill.Input;

/// <summary>
/// Base for a screen state that support being transitioned into.
/// </summary>
public abstract class BaseScreen : MonoBehaviour
{
	[SerializeField]
	protected GameObject m_defaultSelection;
	private GameObject m_lastSelected;

	[SerializeField]
	protected ICompletionNotifier m_showHideAnimations;
	[SerializeField]
	protected bool m_deleteAfterHide;

	[SerializeField]
	private List<GameObject> m_subScreenPrefabs;

	// Reuse the object lists when getting the components
	private List<IFeaturePanel> m_subScreens;
	private List<ActivatableComponent> m_buttons;
	private List<InteractiveUiElement> m_toggles;

	/// <summary>
	/// Flag for if the screen state is visible and can receive inputs from outside.
	/// </summary>
	protected bool IsShown { get; private set; }

	private bool m_doUIUpdateOnInput = true;

	//m_defaultLastSelected is a helper function to sort out which gameObject to return to as a default last selected
	private GameObject m_defaultLastSelected
	{
		get
		{
			// Falls back from the last selection to the default one, or null if neither is set.
			if (m_lastSelected != null)
				return m_lastSelected;
			else if (m_defaultSelection != null)
				return m_defaultSelection;
			else
				return null;
		}
	}

	public void Initialize()
	{

		m_buttons = new List<ActivatableComponent>();
		m_toggles = new List<InteractiveUiElement>();
		// Includes inactive children so elements hidden at start are also disabled and re-enabled
		// with the screen.
		GetComponentsInChildren(true, m_buttons);
		GetComponentsInChildren(true, m_toggles);

		// Interaction stays off until the show transition completes.
		EnableAllComponentUI(false);

		BuildContent();

		// Falls back to a component on this object, then to an instant transition, so show and
		// hide callbacks always have something to complete them.
		if (m_showHideAnimations == null)
		{
			m_showHideAnimations = GetComponent<ICompletionNotifier>();
			if (m_showHideAnimations == null)
			{
				m_showHideAnimations = gameObject.AddComponent<InstantTransition>();
			}
		}

		InstantiateAndInitializeSubScreens();
	}

	private void InstantiateAndInitializeSubScreens()
	{
		m_subScreens = new List<IFeaturePanel>();
		for (int i = 0; i < m_subScreenPrefabs.Count; i++)
		{
			// All sub-screens are created before any is initialized, so Initialize can rely on its
			// siblings existing.
			GameObject subScreenObj = Instantiate(m_subScreenPrefabs[i]);
			subScreenObj.transform.SetParent(transform, false);
			// Places each sub-screen after existing children so it draws on top.
			subScreenObj.transform.SetAsLastSibling();

			var subScreen = subScreenObj.GetComponent<IFeaturePanel>();
			m_subScreens.Add(subScreen);
		}

		for (int i = 0; i < m_subScreens.Count; i++)
		{
			m_subScreens[i].Initialize();
		}
	}

	/// <summary>
	/// Called when the activities of the screen should be started.
	/// </summary>
	public void ShowScreen(System.Action _callback)
	{
		// Clears selection so nothing from the previous screen receives input during the show
		// transition.
		EventSystem.current.SetSelectedGameObject(null);

		OnBeforeShow();
		m_showHideAnimations.AddCompletionCallback(() =>
		{
			ScreenOpenedCallback();
			_callback();
		}
			);
		for (int i = 0; i < m_subScreens.Count; i++)
		{
			m_subScreens[i].Show();
		}

		EventBus.AddListener(GameEvent.HandleInput, HandleInput);
		EventBus.AddListener(GameEvent.HandleNavigation, HandleNavigation);
		EventBus.AddListener(GameEvent.MouseInput, MouseInput);

	}
	
	private void ScreenOpenedCallback()
	{
		// UI becomes interactive and IsShown is set only after the transition ends, not when
		// ShowScreen is called.
		EnableAllComponentUI(true);
		SelectDefault();
		IsShown = true;
	}

	/// <summary>
	/// Called when the activities of the screen should stop. Beginning with hiding the screen visually.
	/// </summary>
	public void HideScreen(System.Action _callback)
	{
		// Cleared first so ScreenCloseCallback knows the screen was not shown again before the
		// hide finished.
		IsShown = false;
		m_showHideAnimations.RemoveCompletionCallback(() =>
		{
			ScreenCloseCallback();
			_callback();
		});

		OnBeforeHide();
		for (int i = 0; i < m_subScreens.Count; i++)
		{
			m_subScreens[i].Hide();
		}

		EnableAllComponentUI(false);

		EventBus.RemoveListener(GameEvent.HandleInput, HandleInput);
		EventBus.RemoveListener(GameEvent.HandleNavigation, HandleNavigation);
		EventBus.RemoveListener(GameEvent.MouseInput, MouseInput);
	}

	private void ScreenCloseCallback()
	{
		// If the screen was shown again during the hide, it is kept active.
		if (!IsShown)
		{
			gameObject.SetActive(false);

			// Destroy or deactive when the screen is not visible to be reused later.
			if (m_deleteAfterHide)
			{
				Destroy(gameObject);
			}
		}
	}


	#region selection

	/// <summary>
	///Sets the screen's default selection, typically the first input specific selectable in the screen.
	/// </summary>
	protected void SelectDefault()
	{
		if (m_defaultSelection != null)
		{
			StartCoroutine(SelectDefaultIndexDelayed());
		}
	}

	private IEnumerator SelectDefaultIndexDelayed()
	{
		EventSystem.current.SetSelectedGameObject(null);

		// Waits two frames before selecting so layout and the event system have settled after
		// activation.
		yield return null;
		yield return null;

		EventSystem.current.SetSelectedGameObject(m_defaultSelection);
	}

	private void HandleInput()
	{
			// With a mouse the current selection is remembered; with other devices the remembered
			// or default object is reselected so navigation has a focus.
			if (InputManager.FirstHandler.Device == InputDevice.Mouse)
			{
				m_lastSelected = EventSystem.current.currentSelectedGameObject;
			}
			else
			{
				// Reselection is skipped after navigation input so it does not override where the
				// player moved.
				if (m_doUIUpdateOnInput && m_defaultLastSelected != null)
				{
					EventSystem.current.SetSelectedGameObject(m_defaultLastSelected);
				}
			}
	}

	/// <summary>
	/// Can be used for setting the current selection when external code manipulates such gameobject and the object is not actively selected at the moment.
	/// </summary>
	/// <param name="_nextSelection"></param>
	protected void SetLastSelected(GameObject _nextSelection)
	{
		m_lastSelected = _nextSelection;
	}

	private void MouseInput()
	{
		m_doUIUpdateOnInput = true;
	}

	private void HandleNavigation()
	{
		m_doUIUpdateOnInput = false;
	}

	#endregion

	#region lifecycle

	/// <summary>
	/// Called once to initialize a screen. Used for prefab generation and other things that need to run the first time a screen spawns.
	/// </summary>
	protected abstract void BuildContent();

	/// <summary>
	///  Called when the activities of the screen should be started.
	/// </summary>
	protected abstract void OnBeforeShow();

	/// <summary>
	/// Called when the screen should stop running its activities and allow itself to close.
	/// </summary>
	protected abstract void OnBeforeHide();

	#endregion

	#region componentstuff

	/// <summary>
	/// Enable/Disable any UIbehavior on this UI element
	/// </summary>
	/// <param name="b">The enable state (true/false)</param>
	private void EnableAllComponentUI(bool b)
	{
		for (int i = 0; i < m_buttons.Count; i++)
		{
			m_buttons[i].SetInteractable(b);
		}
		for (int i = 0; i < m_toggles.Count; i++)
		{
			m_toggles[i].SetInteractable(b);
		}
	}

	#endregion
}
