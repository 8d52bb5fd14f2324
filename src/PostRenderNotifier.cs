using System;
using UnityEngine;

/// <summary>
/// Sits on a camera and raises PGFKDNAFDPG each time that camera has rendered.
/// </summary>
public class PostRenderNotifier : MonoBehaviour
{
	public event Action PGFKDNAFDPG;

	private void OnPostRender()
	{
		if (PGFKDNAFDPG != null)
		{
			PGFKDNAFDPG();
		}
	}
}
