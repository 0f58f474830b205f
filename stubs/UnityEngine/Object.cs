// A stand-in for Unity's engine, written for this project from what its scripts call. It is not Unity.
// The object model: objects, components and the scene they live in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object {
    public string name;
    internal bool destroyed;

    // A destroyed object compares equal to null, as in Unity.
    static bool IsNull(Object o) => o is null || o.destroyed;
    public static bool operator ==(Object a, Object b) => (IsNull(a) && IsNull(b)) || ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => base.Equals(o);
    public override int GetHashCode() => base.GetHashCode();

    public static GameObject Instantiate(GameObject original) {
        GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        copy.transform.position = original.transform.position;
        copy.transform.eulerAngles = original.transform.eulerAngles;
        foreach (Component c in original.components) {
            Component clone = (Component)c.MemberwiseClone();
            clone.gameObject = copy;
            clone.awoken = clone.started = false;
            copy.components.Add(clone);
        }
        copy.AwakeAll();
        return copy;
    }

    // The scripts pass only Quaternion.identity, so the copy is left unrotated.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
        GameObject copy = Instantiate(original);
        copy.transform.position = position;
        copy.transform.eulerAngles = default;
        return copy;
    }

    // Takes effect at the end of the frame.
    public static void Destroy(Object obj) {
        Engine.doomed.Add(obj);
    }

    public static void DestroyImmediate(Object obj) => Engine.Remove(obj);

    public static T[] FindObjectsOfType<T>() where T : Object {
        return Engine.scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().ToArray();
    }
}

public class GameObject : Object {
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new List<Component>();
    bool active = true;

    public GameObject(string name) {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.scene.Add(this);
    }

    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value) {
        active = value;
        AwakeAll();
    }

    // Awake runs once on each behaviour, as soon as its object is active.
    internal void AwakeAll() {
        if (!activeInHierarchy) {
            return;
        }
        foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList()) {
            b.awoken = true;
            Engine.Send(b, "Awake");
        }
    }

    public T AddComponent<T>() where T : Component, new() {
        T c = new T { gameObject = this };
        components.Add(c);
        AwakeAll();
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

    public static GameObject[] FindGameObjectsWithTag(string tag) {
        if (!ProjectSettings.tags.Contains(tag)) {
            throw new UnityException("Tag: " + tag + " is not defined.");
        }
        return Engine.scene.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
    }
}

public class Component : Object {
    internal bool awoken, started;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component {
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour { }

// World position is the parent's position plus localPosition; no rotation or scale is inherited.
public class Transform : Component {
    public Transform parent;
    public Vector3 localPosition;
    public Vector3 eulerAngles;

    public Vector3 position {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public void Rotate(float x, float y, float z) {
        eulerAngles += new Vector3(x, y, z);
    }
}

public class SerializeField : Attribute { }
public class HideInInspector : Attribute { }
public class ExecuteInEditMode : Attribute { }

public class UnityException : Exception {
    public UnityException(string message) : base(message) { }
}

// Not Unity's API: the Editor's part, setting a serialized field as a scene file would.
public static class Inspector {
    public static void Set(Object target, string field, object value) {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
