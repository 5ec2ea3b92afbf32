// Stand-in for Core GameKit's PoolBoss: a pool per prefab name. Spawning reuses a despawned clone
// or instantiates one, places and activates it and sends it OnSpawned; Despawn sends OnDespawned,
// deactivates it and gives it back.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Pools clones by prefab name: Spawn reuses a despawned clone or clones the prefab, and sends
/// OnSpawned; Despawn ignores transforms it didn't spawn, sends OnDespawned and deactivates;
/// Host.resets clears them.
/// </summary>
public class PoolItemInfo
{
	public List<Transform> _spawnedClones = new List<Transform>();
	internal List<Transform> despawned = new List<Transform>();
}

public static class PoolBoss
{
	static readonly Dictionary<string, PoolItemInfo> pools = new Dictionary<string, PoolItemInfo>();

	static PoolBoss() { Host.resets += () => pools.Clear(); }

	public static PoolItemInfo PoolItemInfoByName(string name)
	{
		if (!pools.TryGetValue(name, out PoolItemInfo info)) pools[name] = info = new PoolItemInfo();
		info._spawnedClones.RemoveAll(t => t == null);
		info.despawned.RemoveAll(t => t == null);
		return info;
	}

	public static Transform SpawnInPool(Transform prefab, Vector3 position, Quaternion rotation)
	{
		return Spawn(prefab, position, rotation, null);
	}

	public static Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation, Transform parent)
	{
		PoolItemInfo info = PoolItemInfoByName(prefab.name);
		Transform t = info.despawned.FirstOrDefault();
		if (t != null)
		{
			info.despawned.Remove(t);
			t.parent = parent;
			t.position = position;
			t.rotation = rotation;
			t.gameObject.SetActive(true);
		}
		else
		{
			t = (Transform)Host.Clone(prefab, position, rotation, parent);
			t.gameObject.name = prefab.name;
		}
		info._spawnedClones.Add(t);
		t.gameObject.SendMessage("OnSpawned", null);
		return t;
	}

	public static void Despawn(Transform t)
	{
		PoolItemInfo info = pools.Values.FirstOrDefault(p => p._spawnedClones.Contains(t));
		if (info == null) return;
		info._spawnedClones.Remove(t);
		t.gameObject.SendMessage("OnDespawned", null);
		t.gameObject.SetActive(false);
		info.despawned.Add(t);
	}
}
