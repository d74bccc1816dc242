// Stands in for PoolBoss, the pool manager (Core GameKit) the game spawns shots, effects and enemies from.
// A plain stand-in written for this project: items registered by the host, despawned clones reused.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static class PoolBoss {
	static readonly Dictionary<string, Transform> items = new Dictionary<string, Transform> ();
	// prefab -> its despawned clones, and clone -> its prefab (by reference, not by Unity's ==)
	static readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>> (ReferenceEqualityComparer.Instance);
	static readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform> (ReferenceEqualityComparer.Instance);

	// Host side: the item's name is the prefab's name; a later prefab of the same name replaces it.
	public static void RegisterItem (Transform prefab) {
		Prune ();
		items[prefab.name] = prefab;
	}

	public static Transform SpawnInPool (string itemName, Vector3 position, Quaternion rotation) {
		Transform prefab;
		if (!items.TryGetValue (itemName, out prefab))
			throw new ArgumentException ("PoolBoss: no item named " + itemName);
		return SpawnInPool (prefab, position, rotation);
	}

	public static Transform SpawnInPool (Transform prefab, Vector3 position, Quaternion rotation) {
		List<Transform> free;
		if (!despawned.TryGetValue (prefab, out free)) despawned[prefab] = free = new List<Transform> ();
		free.RemoveAll (t => t == null);
		if (free.Count > 0) {
			Transform clone = free[0];
			free.RemoveAt (0);
			clone.position = position;
			clone.rotation = rotation;
			clone.gameObject.SetActive (true);
			return clone;
		}
		Transform made = (Transform)Object.Instantiate (prefab, position, rotation);
		made.name = prefab.name;
		prefabOf[made] = prefab;
		return made;
	}

	public static void Despawn (Transform clone) {
		clone.parent = null;
		clone.gameObject.SetActive (false);
		Transform prefab;
		if (!prefabOf.TryGetValue (clone, out prefab)) return;
		List<Transform> free;
		if (!despawned.TryGetValue (prefab, out free)) despawned[prefab] = free = new List<Transform> ();
		if (!free.Exists (t => ReferenceEquals (t, clone))) free.Add (clone);
	}

	// Drops clones and prefabs destroyed since (a scene load, EngineHost.Reset).
	static void Prune () {
		foreach (Transform t in new List<Transform> (prefabOf.Keys))
			if (t == null) prefabOf.Remove (t);
		foreach (Transform p in new List<Transform> (despawned.Keys)) {
			if (p == null) despawned.Remove (p);
			else despawned[p].RemoveAll (t => t == null);
		}
	}
}
