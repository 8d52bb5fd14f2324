// The start of the game outside Unity: it does the host's part and no more. It creates the scene-0
// object that carries GameBootstrapper, runs frames, turns each line typed on standard input into
// input for the device stand-in, and ends at Application.Quit or at the end of input. The engine
// stand-in prints the log.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	// Frames run after the start and after each typed line (one second of game time at 60 fps).
	const int FramesPerStep = 60;

	public static int Main()
	{
		var lines = new BlockingCollection<string>();
		var reader = new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				lines.Add(line);
			}
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		var scene0 = new GameObject("Main");
		scene0.AddComponent<GameBootstrapper>();
		// Loading scene 0 again (a hard reset) brings its object with GameBootstrapper back.
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
		{
			if (scene.buildIndex == 0 && mode == UnityEngine.SceneManagement.LoadSceneMode.Single)
			{
				new GameObject("Main").AddComponent<GameBootstrapper>();
			}
		};
		EngineLoop.Frames(FramesPerStep);

		foreach (string line in lines.GetConsumingEnumerable())
		{
			if (Application.QuitRequested)
			{
				break;
			}
			Apply(line.Trim());
			EngineLoop.Frames(FramesPerStep);
		}
		if (!Application.QuitRequested)
		{
			Application.Quit();
		}
		return 0;
	}

	// A key name presses that key for a frame; "click NAME" clicks the active UI object of that name.
	static void Apply(string line)
	{
		if (line.Length == 0)
		{
			return;
		}
		if (line.StartsWith("click ", StringComparison.OrdinalIgnoreCase))
		{
			string name = line.Substring(6).Trim();
			GameObject target = FindActive(name);
			if (target == null)
			{
				Debug.LogWarning("No active object named " + name);
			}
			else
			{
				UIInput.Click(target);
			}
			return;
		}
		KeyCode key;
		if (DeviceState.KeyFromName(line, out key))
		{
			DeviceState.Press(key);
		}
		else
		{
			Debug.LogWarning("Unknown key: " + line);
		}
	}

	static GameObject FindActive(string name)
	{
		foreach (var selectable in UnityEngine.Object.FindObjectsOfType<Selectable>())
		{
			if (selectable.name == name && selectable.gameObject.activeInHierarchy)
			{
				return selectable.gameObject;
			}
		}
		GameObject found = GameObject.Find(name);
		return found != null && found.activeInHierarchy ? found : null;
	}
}
