using UnityEngine;
using Xunit;

// The stand-in's scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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

    public static void Run(float seconds) {
        for (int i = 0; i < System.Math.Round(seconds * 60); i++) {
            Engine.Step(1 / 60f);
        }
    }
}
