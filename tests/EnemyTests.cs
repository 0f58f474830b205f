using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests {
    [Fact]
    public void EnemyWithoutTimeDilationFollowsItsPathAndIsDestroyedPastTheLastWaypoint() {
        Engine.Reset();
        GameObject prefab = Scene.Make();
        prefab.Add<EnemyController>("speed", 0.5f);
        prefab.Add<Rigidbody2D>("drag", 3f);
        Scene.Make().Add<SpawnScript>("spawnObject", prefab, "spawnCount", 1, "movePath", new[] { new Vector2(2, 0), new Vector2(3, 0) })
            .gameObject.SetActive(true);
        Scene.Run(0.5f);
        EnemyController enemy = Object.FindObjectsOfType<EnemyController>().Single();
        Assert.InRange(enemy.transform.position.x, 0.2f, 2);
        Scene.Run(2);
        Assert.True(enemy == null);
    }
}
