using System;
using UnityEngine;

/// <summary>
/// Sits on a camera and raises PostRendered each time that camera has rendered.
/// </summary>
public class PostRenderNotifier : MonoBehaviour
{
	public event Action PostRendered;

	private void OnPostRender()
	{
		if (PostRendered != null)
		{
			PostRendered();
		}
	}
}
