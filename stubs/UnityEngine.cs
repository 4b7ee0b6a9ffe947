// Stand-in for Unity's engine (the UnityEngine 4.x API), not the engine itself: just the members that
// the scripts and the start call. No physics, renderer or audio device: the host says what touches,
// sounds are printed, and a Rigidbody only keeps what it was given. Positions are world positions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
    public string name;

    /// <summary>
    /// Clones a prefab with its children and components; fields that point into the prefab point
    /// into the clone. The clone is live.
    /// </summary>
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
        var map = new Dictionary<object, object>();
        var clone = Clone((GameObject)original, map);
        foreach (var o in map.Values) Remap(o, map);
        var offset = position - clone.transform.position;
        foreach (var t in map.Values.OfType<Transform>()) t.position += offset;
        Engine.Add(clone);
        return clone;
    }

    static GameObject Clone(GameObject g, Dictionary<object, object> map) {
        var c = (GameObject)g.MemberwiseClone();
        map[g] = c;
        c.components = g.components.ConvertAll(k => (Component)(map[k] = k.MemberwiseClone()));
        foreach (var t in g.transform.children) Clone(t.gameObject, map);
        return c;
    }

    static void Remap(object o, Dictionary<object, object> map) {
        for (var t = o.GetType(); t != null; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (f.GetValue(o) is Object v && map.TryGetValue(v, out var m)) f.SetValue(o, m);
        if (o is Transform tr) tr.children = tr.children.ConvertAll(c => (Transform)map[c]);
    }

    /// <summary>The object and its children leave the scene at the end of the frame.</summary>
    public static void Destroy(Object obj) {
        if (obj is GameObject g) Engine.doomed.Add(g);
    }
}

public class GameObject : Object {
    public string tag = "Untagged";
    public List<Component> components = new List<Component>();

    public GameObject(string name) {
        this.name = name;
        AddComponent<Transform>();
    }

    public Transform transform => (Transform)components[0];

    public T AddComponent<T>() where T : Component, new() {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
    public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

    public static GameObject FindWithTag(string tag) => Engine.live.Find(g => g.tag == tag);
}

public class Component : Object {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public Component GetComponent(Type type) => gameObject.GetComponent(type);
}

public class Transform : Component {
    public Vector3 position;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public List<Transform> children = new List<Transform>();
    Transform parentTransform;

    public Transform parent {
        get => parentTransform;
        set { parentTransform = value; value.children.Add(this); }
    }
}

public class Behaviour : Component {
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
    internal bool startCalled;

    public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));

    public Coroutine StartCoroutine(string methodName) =>
        StartCoroutine((IEnumerator)GetType().GetMethod(methodName).Invoke(this, null));

    /// <summary>Runs the routine at once to its first yield; the engine resumes it each frame.</summary>
    public Coroutine StartCoroutine(IEnumerator routine) {
        var c = new Coroutine { owner = this, routine = routine };
        Engine.coroutines.Add(c);
        c.Step();
        return c;
    }
}

public class Rigidbody : Component {
    public float drag;
    public Vector3 force;
    public void AddForce(float x, float y, float z) => force += new Vector3(x, y, z);
}

public class GUIText : Behaviour {
    public string text = string.Empty;
}

public class GUITexture : Behaviour { }

public class AudioSource : Behaviour {
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position) =>
        Console.WriteLine("sound " + clip.name + " at " + position);
}

/// <summary>Blank placeholder: the art is missing.</summary>
public class GUISkin : Object { }

/// <summary>Blank placeholder: the sound is missing.</summary>
public class AudioClip : Object { }

public class YieldInstruction { }

public class WaitForSeconds : YieldInstruction {
    internal double until;
    public WaitForSeconds(float seconds) { until = Time.now + seconds; }
}

public class Coroutine : YieldInstruction {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal bool done;
    object wait;

    internal bool Ready => wait is WaitForSeconds w ? Time.now >= w.until : !(wait is Coroutine c) || c.done;

    internal void Step() {
        if (routine.MoveNext()) wait = routine.Current; else done = true;
    }
}

public class Collision {
    public GameObject gameObject;
    public ContactPoint[] contacts = new ContactPoint[0];
}

public struct ContactPoint {
    public Vector3 normal;
}

public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 up => new Vector3(0, 1, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    static double Dot(Vector3 a, Vector3 b) => (double)a.x * b.x + (double)a.y * b.y + (double)a.z * b.z;

    /// <summary>The angle in degrees between two directions.</summary>
    public static float Angle(Vector3 from, Vector3 to) =>
        (float)(Math.Acos(Math.Clamp(Dot(from, to) / Math.Sqrt(Dot(from, from) * Dot(to, to)), -1, 1)) * 180 / Math.PI);

    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
}

public struct Quaternion {
    public static Quaternion identity => new Quaternion();
}

public struct Rect {
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public static class Time {
    public static float deltaTime;
    internal static double now;
}

public static class Random {
    static System.Random rng = new System.Random();

    public static int seed { set { rng = new System.Random(value); } }

    /// <summary>From the smaller bound up to, not including, the larger, in either order.</summary>
    public static int Range(int min, int max) => rng.Next(Math.Min(min, max), Math.Max(min, max));
}

public enum KeyCode { A, D, W }

/// <summary>Answers what the host says is held or pressed in this frame.</summary>
public static class Input {
    public static HashSet<KeyCode> held = new HashSet<KeyCode>();
    public static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
}

/// <summary>A button is true in the frame in which the host clicks its label; drawn lists the last frame's.</summary>
public static class GUI {
    public static GUISkin skin;
    public static string click;
    public static List<string> drawn = new List<string>();

    public static bool Button(Rect position, string text) {
        drawn.Add(text);
        return text == click;
    }
}

/// <summary>Keeps ints; Save writes them to a file in the working folder that the next start reads.</summary>
public static class PlayerPrefs {
    const string FileName = "PlayerPrefs.txt";
    static Dictionary<string, int> prefs = File.Exists(FileName)
        ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
        : new Dictionary<string, int>();

    public static bool HasKey(string key) => prefs.ContainsKey(key);
    public static int GetInt(string key) => prefs.TryGetValue(key, out var v) ? v : 0;
    public static void SetInt(string key, int value) => prefs[key] = value;
    public static void DeleteAll() => prefs.Clear();
    public static void Save() => File.WriteAllLines(FileName, prefs.Select(p => p.Key + "=" + p.Value));
}

public static class Application {
    public static int loadedLevel { get; internal set; }

    /// <summary>The level is built by the host at the start of the next frame.</summary>
    public static void LoadLevel(int index) => Engine.pendingLevel = index;
}
}
