/*
 * Spawns a set number of copies of a prefab at this position on a schedule, and gives each enemy
 * the same waypoint list. Awake turns the local path points into child transforms so the path
 * follows the spawner, and Update disables the component once the count is reached.
 */
using UnityEngine;

public class SpawnScript : MonoBehaviour {

    [SerializeField]
    private GameObject spawnObject;
    [SerializeField]
    private float spawnTime;
    [SerializeField]
    private int spawnCount;
    [SerializeField]
    private float timeBetweenSpawns;
    [SerializeField]
    private Vector2[] movePath;
    private Transform[] moveTransforms;

    private int spawned;

    private void Awake() {
        // The points are children of the spawner, so all enemies share these transforms and move
        // relative to where the spawner stands.
        moveTransforms = new Transform[movePath.Length];
        for (int i = 0; i < movePath.Length;i++) {
            GameObject point = new GameObject("Point " + i);
            point.transform.parent = transform;
            point.transform.localPosition = movePath[i];
            moveTransforms[i] = point.transform;
        }
    }

    // Update is called once per frame
    void Update () {
        // Spawn k, counted from 0, is due after spawnTime plus k times timeBetweenSpawns. With 5,
        // 0.5 and a count of 3, that is 5, 5.5 and 6 seconds, and a late frame spawns every
        // overdue one at once.
        while(Time.time > spawnTime + timeBetweenSpawns * spawned) {
            if (spawned < spawnCount) {
                GameObject go = Instantiate(spawnObject, transform.position, Quaternion.identity);
                EnemyController enemyController = go.GetComponent<EnemyController>();
                if (enemyController != null && movePath != null) {
                    enemyController.movePath = moveTransforms;
                }
                WaveEmitter wave = go.GetComponent<WaveEmitter>();
                if (wave != null ) {
                    // The phase is set to minus the spawn time, so each spawned wave starts at its
                    // own offset.
                    wave.phase = -Time.time;
                }
                spawned++;
                if (spawned >= spawnCount) {
                    enabled = false;
                    break;
                }
            } else {
                // With a spawnCount of zero, nothing spawns and the component turns itself off.
                enabled = false;
                break;
            }
        }
	}
}
