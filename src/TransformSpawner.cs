/*
 * Delegate that creates a game object under a given parent transform.
 */
using UnityEngine;

public delegate GameObject TransformSpawner(Transform parent);
