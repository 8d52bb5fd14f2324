using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Pelnevia.Downhill;
using Pelnevia.Downhill.UI.Screens;
using Pelnevia.Framework.EventSystem;

/// <summary>
/// Opens one screen per EventType_ScreenState value. Each value is mapped by name to a screen class
/// in the SplashScreen namespace, and one instance of each screen is cached.
/// </summary>
public class ScreenManager : Singleton<ScreenManager>
{
	private List<BaseScreen> screens;

	private BaseScreen currentScreen;

	private EventType_ScreenState previousState;
	private EventType_ScreenState currentState;

	protected override void Initialize()
	{
		screens = new List<BaseScreen>();

		for (
			int i = 0, stateCount = Enum.GetValues(typeof(EventType_ScreenState)).Length;
			i < stateCount;
			i++
		)
		{
			// The NoChange value has no screen class. It is bound to RestorePreviousScreen
			// instead.
			if ((EventType_ScreenState)Enum.GetValues(typeof(EventType_ScreenState)).GetValue(i) == EventType_ScreenState.EventType_ScreenState_NoChange)
			{
				// no-change-event can be skipped.
				continue;
			}

			// Enum.GetValues returns the values sorted by their numeric value. Index i therefore
			// does not follow declaration order when the values are assigned by hand.
			EventType_ScreenState eventEnum = (EventType_ScreenState)Enum.GetValues(typeof(EventType_ScreenState)).GetValue(i);
			// An aliased value comes once per name, side by side; it is bound once.
			if (i > 0 && eventEnum == (EventType_ScreenState)Enum.GetValues(typeof(EventType_ScreenState)).GetValue(i - 1))
			{
				continue;
			}

			string namespaceWithDot = string.Empty;
			if (!string.IsNullOrEmpty(typeof(SplashScreen).Namespace))
			{
				namespaceWithDot = typeof(SplashScreen).Namespace + ".";
			}
			// The name of the screen class is equal to its corresponding event's name (of an aliased
			// value's names, the one that names a class):
			string screenName = eventEnum.ToString();
			foreach (string name in Enum.GetNames(typeof(EventType_ScreenState)))
			{
				if (Enum.Parse<EventType_ScreenState>(name) == eventEnum && Type.GetType(namespaceWithDot + name) != null)
				{
					screenName = name;
					break;
				}
			}

			Type screenClassType = null;
			try
			{
				// Type.GetType without an assembly name searches only the calling assembly and
				// mscorlib, so screen classes must be in this assembly.
				screenClassType = Type.GetType(namespaceWithDot + screenName, true);
			}
			catch (TypeLoadException)
			{
				Logger.LogErrorFormat("Error: Missing class for Screen type {0} (Full: {1}).", screenName, (namespaceWithDot + screenName));
				// If a screen class is missing, the error is logged and that state gets no
				// listener, so dispatching that state does nothing.
				continue;
			}

			EventBus.AddListener(eventEnum, () =>
			{
				// Only one level of history is kept. Two NoChange events in a row flip between the
				// last two states.
				previousState = currentState;

				currentState = eventEnum;
				OpenScreenOfType(screenClassType);
			});
		}
		EventBus.AddListener(EventType_ScreenState.EventType_ScreenState_NoChange, RestorePreviousScreen);

		currentScreen = null;
	}

	/// <summary>
	/// Due to limitations in C#, Reflection has to be used at some point, this is but one of them.
	///   
	/// </summary>
	/// <see href="http://stackoverflow.com/q/6945182"/>
	private void OpenScreenOfType(Type screenType)
	{
		// A closed generic method is built at runtime, because the screen type is only known as a
		// Type value.
		MethodInfo methodToInvokeWithType = ((Action)OpenScreen<BaseScreen>).Method.GetGenericMethodDefinition().MakeGenericMethod(screenType);
		methodToInvokeWithType.Invoke(this, null);
	}

	private void OpenScreen<T>() where T : BaseScreen
	{
		// A different open screen is hidden first, and this method is called again when the hide
		// is done. Clearing currentScreen first makes that second call skip this branch.
		if (currentScreen != null && !currentScreen.GetType().Equals(typeof(T)))
		{
			BaseScreen shownScreen = currentScreen;
			currentScreen = null;

			shownScreen.HideScreen(OpenScreen<T>);
			return;
		}

		BaseScreen screen = null;
		if (screens != null)
		{
			screen = screens.Find(IsScreenOfType<T>);
		}

		// The analytics event fires only when a screen is newly created or was inactive. Showing
		// an already visible screen again is not tracked.
		bool wasHidden = screen == null || !screen.gameObject.activeSelf;
		if (screen != null)
		{
			screen.gameObject.SetActive(true);
		}
		else
		{
			screen = CreateScreen<T>();
		}

		screen.ShowScreen(OnScreenShown<T>);

		if (wasHidden)
		{
			AnalyticsManager.TrackEvent(typeof(T).Name);
		}

		currentScreen = screen;
	}

	private T CreateScreen<T>() where T : BaseScreen
	{
		string path = Pelnevia.Downhill.ResourceCollection.UI.Screens.GenericScreen<T>();
		GameObject prefab = Resources.Load<GameObject>(path);
		if (prefab == null)
			Logger.LogException(new NullReferenceException(typeof(T).Name + " could not be created, not found in Resources. Check path in [ResourceCollection.UI.Screens] and asset."));

		// If the prefab was null, the exception above is only logged, so Instantiate gets null
		// here.
		GameObject instance = UnityEngine.Object.Instantiate(prefab);
		Transform instanceTransform = instance.transform;
		instanceTransform.SetParent(OverlayManager.Root, false);
		instanceTransform.SetSiblingIndex(OverlayManager.PlaceholderIndex);

		T script = instance.GetComponent<T>();
		if (script == null)
		{
			throw new NullReferenceException("Could not get " + typeof(T).Name + " component on screen prefab, it needs a ScreenBase-derived-script attached!");
		}

		// Important: Initialize is called when the screen loads, so new screens need no further setup code in Awake.
		script.Initialize();

		screens.Add(script);
		return script;
	}

	private void RestorePreviousScreen()
	{
		// We exited this state, lets loose-end the loose ends:
		EventBus.Trigger(previousState);
	}

	private static bool IsScreenOfType<T>(BaseScreen screen) where T : BaseScreen
	{
		return screen.GetType().Equals(typeof(T));
	}

	private static void OnScreenShown<T>() where T : BaseScreen
	{
	}
}
