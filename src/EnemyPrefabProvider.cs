/*
 * Hands out stage-indexed enemy prefabs from a scene singleton, returning null when the stage has
 * no entry or an empty list; a second copy destroys its own object.
 */
using UnityEngine;

public class EnemyPrefabProvider : MonoBehaviour {

	public static EnemyPrefabProvider Instance;
	public StageEnemyObejct[] stageEnemy;

	void Awake() {
		if (Instance != null) {
			Destroy (gameObject);
		} else {
			Instance = this;
		}
	}

	void OnEnable() {
		// Deactivates itself once enabled; the getters still work through Instance.
		gameObject.SetActive(false);
	}

	public GameObject GetStageEndBoss(int stage) {
		if (stageEnemy.Length > stage) {
			return stageEnemy [stage].endBoss;
		}
		return null;
	}

	public GameObject GetStageBoss(int stage) {
		if (stageEnemy.Length > stage && stageEnemy [stage].boss.Length > 0) {
			// Picks any boss uniformly, since the int maximum is excluded.
			int bossIndex = Random.Range (0, stageEnemy[stage].boss.Length);
			return stageEnemy [stage].boss[bossIndex];
		}
		return null;
	}

	public GameObject GetStageEnemy(int stage) {
		if (stageEnemy.Length > stage && stageEnemy[stage].enemy.Length > 0) {
			// With GameStage 5 this is 80, so rolls 0 to 79 out of 0 to 99 pick the first type.
			int firstTypeChance = 85 - DataClass.Instance.gameData.GameStage;

			// Otherwise another type is picked uniformly, since the int Random.Range excludes its
			// maximum; a stage with one type always gets it.
			int enemyIndex = Random.Range (0, 100) < firstTypeChance || stageEnemy [stage].enemy.Length == 1 ? 0 : Random.Range (1, stageEnemy [stage].enemy.Length);
			return stageEnemy [stage].enemy [enemyIndex];
		}
		return null;
	}

	[System.Serializable]
	public class StageEnemyObejct {
		public GameObject endBoss;
		public GameObject[] boss;
		public GameObject[] enemy;
	}
}
