/*
 * Drives SpawnScript and EnemyController through frames: when and where the spawner places copies,
 * how an enemy follows its path and leaves, and how it aims at the player.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTests {
    // Spawns one enemy at the origin, as the example's spawner does, and returns it.
    static EnemyController Spawn(params Vector2[] path) {
        GameObject prefab = Scene.Make();
        prefab.Add<EnemyController>("speed", 0.5f);
        prefab.Add<Rigidbody2D>("drag", 3f);
        Scene.Make().Add<SpawnScript>("spawnObject", prefab, "spawnCount", 1, "movePath", path).gameObject.SetActive(true);
        // One frame is enough for the single spawn; Single fails if there are none or several.
        Engine.Step(1 / 60f);
        return Object.FindObjectsOfType<EnemyController>().Single();
    }

    [Fact]
    public void SpawnerSpawnsOnScheduleHandsThePathSetsThePhaseAndDisablesItself() {
        // The prefab is never activated, so only its copies count in FindObjectsOfType.
        GameObject prefab = Scene.Make();
        prefab.Add<EnemyController>();
        prefab.Add<WaveEmitter>();
        SpawnScript spawner = Scene.Make(x: 3).Add<SpawnScript>("spawnObject", prefab, "spawnTime", 1f, "spawnCount", 2,
            "timeBetweenSpawns", 0.5f, "movePath", new[] { new Vector2(0, 1) });
        spawner.gameObject.SetActive(true);
        // 57 frames stay under the 1 s spawnTime and 6 more pass it; the second spawn follows 0.5
        // s later, and with spawnCount 2 reached the spawner turns itself off.
        Scene.Run(0.95f);
        Assert.Empty(Object.FindObjectsOfType<EnemyController>());
        Scene.Run(0.1f);
        EnemyController first = Object.FindObjectsOfType<EnemyController>().Single();
        Assert.Equal(new Vector3(3, 0, 0), first.transform.position);
        Assert.Equal(new Vector3(3, 1, 0), first.movePath.Single().position);
        Assert.InRange(first.GetComponent<WaveEmitter>().phase, -1.02f, -1f);
        Assert.True(spawner.enabled);
        Scene.Run(0.5f);
        Assert.Equal(2, Object.FindObjectsOfType<EnemyController>().Length);
        Assert.False(spawner.enabled);
    }

    [Fact]
    public void EnemyWithoutTimeDilationFollowsItsPathAndIsDestroyedPastTheLastWaypoint() {
        EnemyController enemy = Spawn(new Vector2(2, 0), new Vector2(3, 0));
        Scene.Run(0.5f);
        Assert.InRange(enemy.transform.position.x, 0.2f, 2);
        Scene.Run(2);
        Assert.True(enemy == null);
    }

    [Fact]
    public void EnemySkipsEveryReachedWaypointInOneFrame() {
        // The first two waypoints lie within 0.05 of the start, so both are passed in one frame
        // and the enemy already heads straight down towards (0, −3).
        EnemyController enemy = Spawn(new Vector2(0, 0.05f), new Vector2(0.05f, 0), new Vector2(0, -3));
        Scene.Run(2 / 60f);
        Rigidbody2D rb = enemy.GetComponent<Rigidbody2D>();
        Assert.True(rb.velocity.y < 0);
        Assert.Equal(0, rb.velocity.x);
    }

    [Fact]
    public void EnemyTurnsToAimAndFiresAtThePlayer() {
        Scene.Make("Player", 3, 4).SetActive(true);
        GameObject enemy = Scene.Make();
        enemy.Add<EnemyController>("aimAtPlayer", true);
        FireScript fs = enemy.Gun(1, 0);
        enemy.SetActive(true);
        Scene.Run(0.1f);
        // Player at (3, 4): atan2(4, 3) = 53.13°, the gun's angle and the shot's; the body turns
        // 90° further, to 143.13°.
        Assert.Equal(53.13, fs.baseAngle, 2);
        Assert.Equal(143.13, enemy.transform.eulerAngles.z, 2);
        Assert.Equal(53.13, Object.FindObjectsOfType<Projectile>().Single().transform.eulerAngles.z, 2);
    }
}
