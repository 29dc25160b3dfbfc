// A plain stand-in for the Unity engine, which is not rebuilt: the members that src/ calls, and
// the host's drive (frames, collisions, scene loading) that the engine does around them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

#pragma warning disable CS0660, CS0661
public class Object
{
    internal bool destroyed;
    public virtual string name { get; set; }

    /// <summary>
    /// Marks the object at once, so it compares equal to null straight away; Unity waits until the
    /// end of the frame before it destroys the object.
    /// </summary>
    public static void Destroy(Object obj) => obj.destroyed = true;

    // A destroyed object, or a component of a destroyed GameObject, compares equal to null.
    static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed || o is Component c && c.gameObject.destroyed;
    public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
}

public class GameObject : Object
{
    public readonly List<Component> components = new();
    public bool activeSelf = true;
    public string tag = "Untagged";
    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Host.objects.Add(this);
    }

    /// <summary>
    /// Only the flag changes; Frame still sends Update to scripts on an inactive object, unlike
    /// Unity, which calls OnDisable and stops updating them.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T AddComponent<T>() where T : Component, new()
    {
        T component = new() { gameObject = this };
        components.Add(component);
        return component;
    }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    /// <summary>
    /// Includes components on inactive children, unlike Unity, whose overload without arguments
    /// skips them.
    /// </summary>
    public T[] GetComponentsInChildren<T>() =>
        components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 localScale = Vector3.one;
    public readonly List<Transform> children = new();
}

public class MonoBehaviour : Component
{
    internal bool awoken, started;
    /// <summary>
    /// A routine here may only yield WaitForSeconds, because Host.Resume casts each yield to that
    /// type; Unity also accepts null and other yield instructions.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => Host.Resume(this, routine);
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

// No physics: a body keeps what it was given.
public class Rigidbody : Component
{
    public Vector3 relativeForce, relativeTorque;
    public readonly List<float> explosions = new();
    public void AddRelativeForce(Vector3 force) => relativeForce += force;
    public void AddRelativeTorque(Vector3 torque) => relativeTorque += torque;
    public void AddExplosionForce(float force, Vector3 position, float radius) => explosions.Add(force);
}

// No sound: it counts what was played, and a clip ends as it starts.
public class AudioSource : Component
{
    public int plays;
    public bool isPlaying => false;
    public void Play() => plays++;
}

public class Renderer : Component { public bool enabled = true; }
public class MeshRenderer : Renderer { public Material sharedMaterial; }
public class MeshFilter : Component { public Mesh sharedMesh; }
public class Collider : Component { }

public class Mesh : Object
{
    public Vector3[] vertices;
    public Vector2[] uv;
    public int[] triangles;
    public void RecalculateNormals() { } // no renderer: normals are not kept
}

/// <summary>
/// Gives a shader for any name, unlike Unity, which returns null for a shader that is not found.
/// </summary>
public class Shader : Object { public static Shader Find(string name) => new() { name = name }; }

public class Material : Object
{
    public Shader shader;
    public Material(Shader shader) => this.shader = shader;
}

public class Collision
{
    public GameObject gameObject;
    public Vector3 impulse;
    public ContactPoint[] contacts = new ContactPoint[1];
}

public struct ContactPoint { public Vector3 point; }

public record struct Vector2(float x, float y)
{
    public override string ToString() => $"({x}, {y})";
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 zero => new();
    public static Vector3 one => new(1, 1, 1);
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 forward => new(0, 0, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
    public float sqrMagnitude => Dot(this, this);
    public float magnitude => MathF.Sqrt(sqrMagnitude);
    public override string ToString() => $"({x}, {y}, {z})";
}

public record struct Ray(Vector3 origin, Vector3 direction)
{
    public Vector3 GetPoint(float distance) => origin + direction * distance;
}

public struct Plane
{
    public Vector3 normal;
    public float distance;
    public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal; distance = -Vector3.Dot(inNormal, inPoint); }

    // False when the ray runs parallel to the plane or away from it.
    public bool Raycast(Ray ray, out float enter)
    {
        float along = Vector3.Dot(ray.direction, normal);
        enter = along == 0 ? 0 : -(Vector3.Dot(ray.origin, normal) + distance) / along;
        return enter > 0;
    }
}

public static class Mathf { public static float Abs(float f) => Math.Abs(f); }

public enum KeyCode { Return = 13, Escape = 27 }

public static class Input
{
    /// <summary>
    /// An axis that was never set reads as 0, unlike Unity, which throws for an axis that is not
    /// set up.
    /// </summary>
    public static float GetAxis(string axisName) => Host.axes.GetValueOrDefault(axisName);
    public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
}

public static class Time { public static float timeSinceLevelLoad => Host.time - Host.levelStart; }

public static class PlayerPrefs
{
    static readonly Dictionary<string, string> values = new();
    /// <summary>
    /// Values live only in memory for the run, unlike Unity, which stores them on disk.
    /// </summary>
    public static string GetString(string key, string defaultValue) => values.GetValueOrDefault(key, defaultValue);
    public static void SetString(string key, string value) => values[key] = value;
}

public static class Application { public static void Quit() => Host.quit = true; }

// The host's drive: builds scenes by name, runs frames and sends messages to scripts by name.
public static class Host
{
    public const float Step = 1 / 64f; // exact in binary, so waits end on whole frames
    public static readonly Dictionary<string, Action> Scenes = new();
    public static readonly Dictionary<string, float> axes = new();
    public static readonly HashSet<KeyCode> keys = new();
    public static readonly List<GameObject> objects = new();
    static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new();
    public static string scene, pending;
    public static bool quit;
    public static float time, levelStart;

    public static void LoadScene(string name)
    {
        objects.ForEach(Object.Destroy);
        objects.Clear();
        routines.Clear();
        scene = name;
        pending = null;
        levelStart = time;
        Scenes[name]();
        Awake(); // a loading scene's scripts wake at once
    }

    public static GameObject Find(string name) => objects.FirstOrDefault(g => g.name == name);

    public static void Frame()
    {
        time += Step;
        Awake();
        List<MonoBehaviour> scripts = Scripts();
        foreach (MonoBehaviour s in scripts.Where(s => !s.started))
        {
            s.started = true;
            Send(s, "Start");
        }
        scripts.Where(s => s != null).ToList().ForEach(s => Send(s, "Update"));
        foreach (var r in routines.Where(r => r.due <= time).ToList())
            if (routines.Remove(r) && r.owner != null) Resume(r.owner, r.routine);
        keys.Clear();
        if (pending != null) LoadScene(pending);
    }

    static List<MonoBehaviour> Scripts() => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(s => s != null).ToList();

    static void Awake()
    {
        foreach (MonoBehaviour s in Scripts().Where(s => !s.awoken))
        {
            s.awoken = true;
            Send(s, "Awake");
        }
    }

    public static void Run(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Step); i > 0; i--) Frame();
    }

    // Runs a coroutine to its next yield and resumes it when that wait has passed.
    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add((owner, routine, time + ((WaitForSeconds)routine.Current).seconds));
    }

    public static void Collide(GameObject a, GameObject b, Vector3 impulse, string message = "OnCollisionEnter")
    {
        Send(a, message, new Collision { gameObject = b, impulse = impulse });
        Send(b, message, new Collision { gameObject = a, impulse = impulse });
    }

    public static void Trigger(GameObject a, GameObject b) => Send(a, "OnTriggerEnter", b.GetComponent<Collider>());

    static void Send(GameObject g, string message, object arg)
    {
        foreach (MonoBehaviour s in g.components.OfType<MonoBehaviour>().ToList())
            if (s != null) Send(s, message, arg);
    }

    static void Send(MonoBehaviour s, string message, params object[] args) =>
        s.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(s, BindingFlags.DoNotWrapExceptions, null, args, null);
}
