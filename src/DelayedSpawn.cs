/*
 * Spawns spawnPrefab once from the named pool at this object's position and rotation, spawnDelay
 * seconds after each enable; disabling first cancels the spawn.
 */
using UnityEngine;

/// <summary>
/// 遅延発生管理
/// </summary>
public class DelayedSpawn : MonoBehaviour
{
    public float spawnDelay;
    public GameObject spawnPrefab;
    public string spawnPoolName;

    bool isStart;
    float spawnTime;

    void OnEnable() {
        isStart = true;
        spawnTime = Time.time + spawnDelay;
    }

    void OnDisable() {
        isStart = false;
    }

    void Update() {
        if (!isStart) {
            return;
        }
        if (Time.time > spawnTime) {
            // Clearing the flag before spawning makes each enable spawn only once.
            isStart = false;
            PoolManagerUtility.Spawn(spawnPoolName, spawnPrefab, transform.position, transform.rotation, null);
        }
    }
}
