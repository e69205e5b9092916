using UnityEngine;
using PathologicalGames;

/// <summary>
/// Spawning and despawning through PoolManager pools by name ("" is the default pool, "fx" the
/// effects, "audio" the sounds); a pool is created on first use. Despawned instances are reused by
/// the next spawn of the same prefab.
/// </summary>
public static class PoolManagerUtility {

	/// <summary>
	/// Spawns under the object tagged anchorTag (at the root for null or an unknown tag), with the
	/// prefab's local position, rotation and scale.
	/// </summary>
	public static Transform Spawn(string pool, GameObject prefab, string anchorTag) {
		Transform parent = null;
		if (!string.IsNullOrEmpty(anchorTag)) {
			GameObject anchor = GameObject.FindGameObjectWithTag(anchorTag);
			if (anchor != null)
				parent = anchor.transform;
		}
		Transform tf = GetPool(pool).Spawn(prefab, prefab.transform.position, prefab.transform.rotation, parent);
		tf.localPosition = prefab.transform.localPosition;
		tf.localRotation = prefab.transform.localRotation;
		tf.localScale = prefab.transform.localScale;
		return tf;
	}

	/// <summary>
	/// Position and rotation are world values.
	/// </summary>
	public static Transform Spawn(string pool, GameObject prefab, Vector3 pos, Quaternion rot, Transform parent) {
		return GetPool(pool).Spawn(prefab, pos, rot, parent);
	}

	/// <summary>
	/// Returns the instance to the pool, which deactivates it. One that the pool did not spawn
	/// (placed in the scene, say) stays active there: it is then destroyed when
	/// destroyIfNotSpawned, else deactivated.
	/// </summary>
	public static void Despawn(string pool, Transform instance, bool destroyIfNotSpawned) {
		if (instance == null)
			return;
		GetPool(pool).Despawn(instance);
		if (!instance.gameObject.activeSelf)
			return;
		if (destroyIfNotSpawned)
			Object.Destroy(instance.gameObject);
		else
			instance.gameObject.SetActive(false);
	}

	static SpawnPool GetPool(string pool) {
		if (pool == null)
			pool = string.Empty;
		if (!PoolManager.Pools.ContainsKey(pool))
			PoolManager.Pools.Create(pool);
		return PoolManager.Pools[pool];
	}
}
