// Stand-in for the part of Unity's engine that the host drives: the live scene, its frames, and
// messages sent by name, as Unity calls Start, Update, LateUpdate, OnGUI and OnCollision*.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public static class Engine {
    public static List<GameObject> live = new List<GameObject>();
    /// <summary>Builds level n's objects, as Unity loads a scene; set by the host.</summary>
    public static Action<int> buildLevel;
    internal static int pendingLevel = -1;
    internal static List<Coroutine> coroutines = new List<Coroutine>();
    internal static HashSet<GameObject> doomed = new HashSet<GameObject>();

    /// <summary>Puts an object and its children in the scene.</summary>
    public static void Add(GameObject g) {
        live.Add(g);
        foreach (var c in g.transform.children) Add(c.gameObject);
    }

    static void Remove(GameObject g) {
        live.Remove(g);
        foreach (var c in g.transform.children) Remove(c.gameObject);
    }

    public static void Frame(float deltaTime) {
        if (pendingLevel >= 0) {
            live.Clear();
            coroutines.Clear();
            Application.loadedLevel = pendingLevel;
            pendingLevel = -1;
            buildLevel(Application.loadedLevel);
        }
        Time.deltaTime = deltaTime;
        Time.now += deltaTime;
        var all = live.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        foreach (var b in all.Where(b => !b.startCalled)) {
            b.startCalled = true;
            if (Call(b, "Start", null) is IEnumerator routine) b.StartCoroutine(routine);
        }
        foreach (var b in all) Call(b, "Update", null);
        foreach (var c in coroutines.ToList()) if (!c.done && c.Ready) c.Step();
        foreach (var b in all) Call(b, "LateUpdate", null);
        GUI.drawn.Clear();
        foreach (var b in all) Call(b, "OnGUI", null);
        GUI.click = null;
        Input.pressed.Clear();
        foreach (var g in doomed) Remove(g);
        doomed.Clear();
        coroutines.RemoveAll(c => c.done || !live.Contains(c.owner.gameObject));
    }

    /// <summary>Calls the method of that name on each script of the object, with the argument where it takes one.</summary>
    public static void Send(GameObject g, string message, object argument) {
        foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, message, argument);
    }

    static object Call(MonoBehaviour b, string name, object argument) {
        var m = b.GetType().GetMethod(name);
        return m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument });
    }
}
}
