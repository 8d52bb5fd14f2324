/*
 * Destroys its own game object as soon as it starts.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
	private void Start()
	{
		Object.Destroy(base.gameObject);
	}
}
