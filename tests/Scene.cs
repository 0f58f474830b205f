using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test begins on an empty scene.
public abstract class SceneTests {
    protected SceneTests() => Engine.Reset();
}

// Sets objects up as a scene file would: inactive, fields set, then activated.
static class Scene {
    public static GameObject Make(string tag = "Untagged", float x = 0, float y = 0) {
        GameObject go = new GameObject(tag) { tag = tag };
        go.SetActive(false);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    // fields: name, value, name, value, ...
    public static T Add<T>(this GameObject go, params object[] fields) where T : Component, new() {
        T c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) {
            Inspector.Set(c, (string)fields[i], fields[i + 1]);
        }
        return c;
    }

    // One projectile a volley per angle, a volley every 0.5 s, a round reloaded every second.
    public static FireScript Gun(this GameObject go, float clip, params float[] angles) {
        GameObject bullet = Make();
        bullet.Add<Projectile>();
        int n = angles.Length;
        return go.Add<FireScript>("projectile", bullet, "projectileCount", n, "angles", angles, "speeds", new float[n],
            "damage", new float[n], "offsets", new Vector2[n], "firePeriod", 0.5f, "reloadPeriod", 1f, "clipSize", clip);
    }

    public static SpriteRenderer[] Slots(int count) => Enumerable.Range(0, count).Select(i => Make().AddComponent<SpriteRenderer>()).ToArray();

    public static bool[] Lit(SpriteRenderer[] slots) => slots.Select(s => s.enabled).ToArray();

    public static void Run(float seconds) {
        for (int i = 0; i < System.Math.Round(seconds * 60); i++) {
            Engine.Step(1 / 60f);
        }
    }
}
