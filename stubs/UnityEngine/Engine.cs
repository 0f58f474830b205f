// A stand-in for Unity's engine, written for this project from what its scripts call. It is not Unity.
// The frame, 2D physics, time, input, and the project settings beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine;

// Not Unity's API: the host runs a frame with Step.
public static class Engine {
    /// <summary>
    /// Step runs one frame: it advances Time, sends Start to behaviours not yet started, moves
    /// bodies and raises trigger messages, sends Update, then OnRenderImage to enabled cameras, and
    /// last removes what Destroy queued; Reset empties all of it between runs.
    /// </summary>
    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal static readonly List<Object> doomed = new List<Object>();
    static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    public static void Step(float seconds) {
        Time.deltaTime = seconds * Time.timeScale;
        Time.time += Time.deltaTime;
        // Objects made during the frame begin next frame. Start runs before the frame's trigger
        // messages, as in Unity.
        List<GameObject> objects = scene.ToList();
        foreach (MonoBehaviour b in Live(objects).Where(b => !b.started)) {
            b.started = true;
            Send(b, "Start");
        }
        // Physics runs once per Step with the frame's delta, unlike Unity, which runs it on a
        // fixed timestep.
        Physics();
        foreach (MonoBehaviour b in Live(objects)) {
            // Only Update is sent each frame, while Unity also sends FixedUpdate and LateUpdate.
            Send(b, "Update");
        }
        foreach (Camera cam in Object.FindObjectsOfType<Camera>().Where(c => c.enabled)) {
            // The source texture holds no rendered image here, unlike Unity.
            SendAll(cam.gameObject, "OnRenderImage", RenderTexture.GetTemporary(cam.pixelWidth, cam.pixelHeight),
                RenderTexture.GetTemporary(cam.pixelWidth, cam.pixelHeight));
        }
        doomed.ToList().ForEach(Remove);
        doomed.Clear();
        Input.keys.Clear();
    }

    public static void Reset() {
        scene.ToList().ForEach(Remove);
        doomed.Clear();
        touching.Clear();
        Time.time = Time.deltaTime = 0;
        Time.timeScale = 1;
        Input.values.Clear();
        Input.keys.Clear();
    }

    // The enabled behaviours of active objects, checked as each is reached.
    static IEnumerable<MonoBehaviour> Live(IEnumerable<GameObject> objects) {
        foreach (GameObject go in objects.ToList()) {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) {
                if (b.enabled && !b.destroyed && go.activeInHierarchy) {
                    yield return b;
                }
            }
        }
    }

    // A message goes by name to a private or public method.
    internal static void Send(MonoBehaviour b, string message, params object[] args) {
        b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    static void SendAll(GameObject go, string message, params object[] args) {
        foreach (MonoBehaviour b in Live(new[] { go })) {
            Send(b, message, args);
        }
    }

    internal static void Remove(Object o) {
        o.destroyed = true;
        if (o is Component c) {
            c.gameObject.components.Remove(c);
        } else if (o is GameObject go) {
            scene.Remove(go);
            go.components.ForEach(x => x.destroyed = true);
            scene.Where(x => x.transform.parent == go.transform).ToList().ForEach(Remove);
        }
    }

    static void Physics() {
        float dt = Time.deltaTime;
        foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>()) {
            // No gravity is applied, unlike Unity's default gravity scale of 1.
            rb.velocity += rb.force * dt;
            rb.velocity *= 1 / (1 + rb.drag * dt);
            rb.transform.position += (Vector3)(rb.velocity * dt);
            rb.force = Vector2.zero;
        }
        // Circles that begin or stop overlapping, at least one of them a trigger.
        CircleCollider2D[] colliders = Object.FindObjectsOfType<CircleCollider2D>().Where(c => c.enabled).ToArray();
        var now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Length; i++) {
            for (int j = i + 1; j < colliders.Length; j++) {
                CircleCollider2D a = colliders[i], b = colliders[j];
                Vector2 between = a.transform.position - b.transform.position;
                // Trigger pairs need no Rigidbody2D here, unlike Unity, which requires one on at
                // least one of the pair.
                if ((a.isTrigger || b.isTrigger) && between.magnitude < a.radius + b.radius) {
                    now.Add((a, b));
                }
            }
        }
        now.Except(touching).ToList().ForEach(pair => Touch(pair, "OnTriggerEnter2D"));
        touching.Except(now).ToList().ForEach(pair => Touch(pair, "OnTriggerExit2D"));
        touching = now;
    }

    static void Touch((Collider2D a, Collider2D b) pair, string message) {
        SendAll(pair.a.gameObject, message, pair.b);
        SendAll(pair.b.gameObject, message, pair.a);
    }
}

// Mass 1.
public class Rigidbody2D : Component {
    public float drag;
    public Vector2 velocity;
    internal Vector2 force;
    public void AddForce(Vector2 force) => this.force += force;
}

public class Collider2D : Behaviour {
    public bool isTrigger;
}

public class CircleCollider2D : Collider2D {
    public float radius = 0.5f;
}

public static class Time {
    public static float time, deltaTime, timeScale = 1;
}

public enum KeyCode { Escape = 27 }

// Answers what the host set. A button is held while its value is not zero; a key press lasts one Step.
public static class Input {
    internal static readonly Dictionary<string, float> values = new Dictionary<string, float>();
    internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

    public static float GetAxis(string name) {
        if (!ProjectSettings.axes.Contains(name)) {
            throw new ArgumentException("Input Axis " + name + " is not setup.");
        }
        return values.GetValueOrDefault(name);
    }

    public static bool GetButton(string name) => GetAxis(name) != 0;
    public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    public static void SetAxis(string name, float value) => values[name] = value;
    public static void SetButton(string name, bool held) => SetAxis(name, held ? 1 : 0);
    public static void PressKey(KeyCode key) => keys.Add(key);
}

public static class Application {
    public static event Action quitting;
    public static void Quit() => quitting?.Invoke();
}

public static class Debug {
    public static void LogWarning(object message) => Console.Error.WriteLine(message);
}

// The input axes and the tags, as InputManager.asset and TagManager.asset define them.
static class ProjectSettings {
    internal static readonly HashSet<string> axes = Matches(Read("InputManager.asset"), @"m_Name: *(\S+)").ToHashSet();
    internal static readonly HashSet<string> tags = "Untagged Respawn Finish EditorOnly MainCamera Player GameController".Split(' ')
        .Concat(Matches(Regex.Match(Read("TagManager.asset"), @"tags:((?:\s*- .+)*)").Value, @"- (.+)")).ToHashSet();

    static IEnumerable<string> Matches(string text, string pattern) => Regex.Matches(text, pattern).Select(m => m.Groups[1].Value.Trim());

    static string Read(string file) {
        string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", file);
        return File.Exists(path) ? File.ReadAllText(path) : "";
    }
}
