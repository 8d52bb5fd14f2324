/*
 * Delegate that builds a game object for a given player profile.
 */
using UnityEngine;

public delegate GameObject PrefabFactory(PlayerProfile profile);
