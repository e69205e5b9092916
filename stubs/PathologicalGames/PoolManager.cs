// Stands in for PathologicalGames' PoolManager: named SpawnPools that keep despawned instances
// inactive under the pool's object and hand them out again before instantiating new ones.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict : Dictionary<string, SpawnPool>
	{
		/// <summary>A new pool on its own scene object "namePool"; it leaves the list when that object is destroyed.</summary>
		public SpawnPool Create(string poolName)
		{
			var pool = new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
			pool.poolName = poolName;
			this[poolName] = pool;
			return pool;
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName = string.Empty;
		readonly Dictionary<GameObject, List<Transform>> idle = new Dictionary<GameObject, List<Transform>>();
		readonly Dictionary<Transform, GameObject> spawned = new Dictionary<Transform, GameObject>();

		/// <summary>The object despawned instances wait under, and the parent of spawns given none.</summary>
		public Transform group => transform;

		public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot, Transform parent)
		{
			Transform inst = null;
			if (idle.TryGetValue(prefab, out var waiting))
				while (inst == null && waiting.Count > 0)
				{
					inst = waiting[waiting.Count - 1];
					waiting.RemoveAt(waiting.Count - 1);
				}
			if (inst == null) inst = Instantiate(prefab, pos, rot).transform;
			inst.parent = parent != null ? parent : group;
			inst.position = pos;
			inst.rotation = rot;
			inst.gameObject.SetActive(true);
			spawned[inst] = prefab;
			return inst;
		}

		/// <summary>Deactivates an instance of this pool and keeps it for the next Spawn of its prefab.</summary>
		public void Despawn(Transform inst)
		{
			if (!spawned.Remove(inst, out var prefab))
			{
				Debug.LogWarning(poolName + " pool: " + inst.name + " was not spawned by it");
				return;
			}
			inst.gameObject.SetActive(false);
			inst.parent = group;
			if (!idle.TryGetValue(prefab, out var waiting)) idle[prefab] = waiting = new List<Transform>();
			waiting.Add(inst);
		}

		void OnDestroy()
		{
			if (PoolManager.Pools.TryGetValue(poolName, out var pool) && pool == this) PoolManager.Pools.Remove(poolName);
		}
	}
}
