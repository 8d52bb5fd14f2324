using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the host's part for a test: a fresh engine and data folder, the scene-0 object with
/// GameBootstrapper, frames, and the log.
/// </summary>
public sealed class GameHarness : IDisposable
{
	public readonly List<string> Log = new List<string>();
	public readonly List<string> Errors = new List<string>();
	public readonly string DataPath;
	public GameObject Scene0 { get; private set; }

	public GameHarness()
	{
		DataPath = Path.Combine(Path.GetTempPath(), "downhill-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataPath);
		Environment.SetEnvironmentVariable("DOWNHILL_DATA", DataPath);
		EndScene();
		Application.logMessageReceived += OnLog;
	}

	/// <summary>Boots the game as the host does and runs the given frames.</summary>
	public GameHarness Boot(int frames = 60)
	{
		Scene0 = new GameObject("Main");
		Scene0.AddComponent<GameBootstrapper>();
		Frames(frames);
		return this;
	}

	public void Frames(int n)
	{
		EngineLoop.Frames(n);
	}

	/// <summary>Runs frames until the condition holds, at most the given number.</summary>
	public bool RunUntil(Func<bool> condition, int maxFrames = 600)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (condition())
			{
				return true;
			}
			EngineLoop.Frame();
		}
		return condition();
	}

	public void Press(KeyCode key, int framesAfter = 2)
	{
		DeviceState.Press(key);
		Frames(framesAfter);
	}

	/// <summary>Clicks the active object of that name, as the example's "click NAME" does.</summary>
	public void Click(string name, int framesAfter = 30)
	{
		GameObject target = FindActive(name);
		Assert.True(target != null, "no active object named " + name);
		UnityEngine.UI.UIInput.Click(target);
		Frames(framesAfter);
	}

	public static GameObject FindActive(string name)
	{
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			if (t.name == name && t.gameObject.activeInHierarchy)
			{
				return t.gameObject;
			}
		}
		return null;
	}

	public static T FindActive<T>() where T : Component
	{
		foreach (T c in UnityEngine.Object.FindObjectsOfType<T>())
		{
			if (c.gameObject.activeInHierarchy)
			{
				return c;
			}
		}
		return null;
	}

	private void OnLog(string condition, string stackTrace, LogType type)
	{
		Log.Add(condition);
		if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
		{
			Errors.Add(condition + "\n" + stackTrace);
		}
	}

	/// <summary>
	/// The scene ends: the game's scene-bound singletons (SettingsManager) hear SceneUnloaded, then the
	/// engine is reset.
	/// </summary>
	private static void EndScene()
	{
		EventBus.Trigger(GameEvent.SceneUnloaded);
		EngineLoop.Reset();
	}

	public void AssertNoErrors()
	{
		Assert.True(Errors.Count == 0, string.Join("\n", Errors));
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		EndScene();
		try
		{
			Directory.Delete(DataPath, true);
		}
		catch (IOException)
		{
		}
	}
}
