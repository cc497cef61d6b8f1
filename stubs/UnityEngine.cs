// Stand-in for the Unity engine: the members that src/ and example/ call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public class Object {
    public string name;
    /// <summary>
    /// Removes the component at once, whereas Unity's Destroy waits until after the current Update
    /// loop and also accepts whole GameObjects.
    /// </summary>
    public static void Destroy (Component c) => c.gameObject.components.Remove (c);
    public static GameObject Instantiate (GameObject o, Vector3 position, Quaternion rotation) {
        var g = new GameObject (o.name + "(Clone)") { tag = o.tag };
        g.transform = new Transform { position = position, rotation = rotation, localScale = o.transform.localScale };
        foreach (var c in o.components) {
            var k = c.Copy ();
            k.gameObject = g;
            g.components.Add (k);
            if (k is MonoBehaviour m) m.started = false;
            if (k is Renderer r) r.material = new Material { color = r.material.color };
        }
        return g;
    }
}

public class GameObject : Object {
    public static List<GameObject> all = new ();
    public List<Component> components = new ();
    public Transform transform = new ();
    public string tag;
    public GameObject (string name) { this.name = name; all.Add (this); }
    public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
    public T AddComponent<T> () where T : Component, new () { var c = new T { gameObject = this }; components.Add (c); return c; }
    public static GameObject FindGameObjectWithTag (string tag) => all.Find (g => g.tag == tag);
    public static List<T> Every<T> () => all.SelectMany (g => g.components.OfType<T> ()).ToList ();
}

public class Component : Object {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T> () => gameObject.GetComponent<T> ();
    public Component Copy () => (Component) MemberwiseClone ();
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour {
    public bool started;
    public void Call (string method, params object[] args) => GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke (this, args);
}

public static class Engine {
    public static void Frame () {
        Time.timeSinceLevelLoad += Time.deltaTime;
        while (GameObject.Every<MonoBehaviour> ().Find (m => !m.started) is { } m) {
            m.started = true;
            m.Call ("Start");
        }
        GameObject.Every<Rigidbody> ().ForEach (b => b.Step ());
        // The enabled flag is never checked here, so a disabled behaviour still gets Update,
        // unlike Unity, which skips disabled ones.
        GameObject.Every<MonoBehaviour> ().ForEach (m => { if (m.gameObject.components.Contains (m)) m.Call ("Update"); });
    }
}

public class Transform {
    public Vector3 position, localScale = Vector3.one;
    public Quaternion rotation = new (0, 0, 0, 1);
    public Quaternion localRotation { get => rotation; set => rotation = value; }
    public Vector3 forward => N.Vector3.Transform (N.Vector3.UnitZ, rotation);
    public N.Vector3 half => (N.Vector3) localScale / 2;
    public void Translate (Vector3 v) => position = (N.Vector3) position + N.Vector3.Transform (v, rotation);
    public void Rotate (Vector3 degrees) {
        N.Vector3 e = degrees * (MathF.PI / 180);
        rotation = N.Quaternion.Multiply (rotation, N.Quaternion.CreateFromYawPitchRoll (e.Y, e.X, e.Z));
    }
}

public class RectTransform : Transform { }

public record struct Vector3 (float x, float y, float z) {
    public static readonly Vector3 forward = new (0, 0, 1), up = new (0, 1, 0), one = new (1, 1, 1);
    public static Vector3 operator * (Vector3 v, float f) => (N.Vector3) v * f;
    public static Vector3 operator * (float f, Vector3 v) => v * f;
    public static float Distance (Vector3 a, Vector3 b) => N.Vector3.Distance (a, b);
    public static implicit operator N.Vector3 (Vector3 v) => new (v.x, v.y, v.z);
    public static implicit operator Vector3 (N.Vector3 v) => new (v.X, v.Y, v.Z);
}

public record struct Quaternion (float x, float y, float z, float w) {
    public static Quaternion Slerp (Quaternion a, Quaternion b, float t) => N.Quaternion.Normalize (N.Quaternion.Slerp (a, b, Math.Clamp (t, 0, 1)));
    public static implicit operator N.Quaternion (Quaternion q) => new (q.x, q.y, q.z, q.w);
    public static implicit operator Quaternion (N.Quaternion q) => new (q.X, q.Y, q.Z, q.W);
}

public record struct Color (float r, float g, float b) {
    public static readonly Color yellow = new (1, 0.92f, 0.016f), green = new (0, 1, 0);
}

public static class Random {
    static System.Random random = new ();
    public static float Range (float min, float max) => min + (float) random.NextDouble () * (max - min);
    public static int Range (int min, int max) => random.Next (min, max);
}

/// <summary>
/// deltaTime stays 0.02 unless code sets it, whereas Unity measures it each frame.
/// </summary>
public static class Time { public static float deltaTime = 0.02f, timeSinceLevelLoad; }

public enum KeyCode { Return, Escape }

public static class Input {
    public static Dictionary<string, float> axes = new ();
    public static HashSet<KeyCode> down = new ();
    public static bool anyKeyDown;
    /// <summary>
    /// An axis never set gives 0 here, and values come back exactly as set. Unity throws for an
    /// axis that is not set up and smooths keyboard axes.
    /// </summary>
    public static float GetAxis (string name) => axes.GetValueOrDefault (name);
    public static bool GetKeyDown (KeyCode key) => down.Contains (key);
}

public static class Application {
    public static bool quit;
    public static void Quit () => quit = true;
}

public class Collider : Component { }

public class Collision { }

public record struct Ray (Vector3 origin, Vector3 direction);

public struct RaycastHit { public Collider collider; }

public static class Physics {
    /// <summary>
    /// Treats every collider as an axis-aligned box the size of its localScale, ignoring rotation,
    /// whereas Unity's colliders follow their own shape and the object's rotation.
    /// </summary>
    public static Collider[] OverlapBox (Vector3 center, Vector3 halfExtents) => GameObject.Every<Collider> ().Where (c => {
        var gap = N.Vector3.Abs ((N.Vector3) center - c.transform.position) - halfExtents - c.transform.half;
        return Math.Max (gap.X, Math.Max (gap.Y, gap.Z)) <= 0;
    }).ToArray ();
    // The nearest box entered ahead of the origin.
    public static bool Raycast (Ray ray, out RaycastHit hit) {
        hit = default;
        float nearest = float.MaxValue;
        foreach (var c in GameObject.Every<Collider> ()) {
            N.Vector3 p = (N.Vector3) c.transform.position - ray.origin, h = c.transform.half, a = (p - h) / ray.direction, b = (p + h) / ray.direction;
            N.Vector3 near = N.Vector3.Min (a, b), far = N.Vector3.Max (a, b);
            float enter = Math.Max (near.X, Math.Max (near.Y, near.Z));
            if (enter > 0 && enter <= Math.Min (far.X, Math.Min (far.Y, far.Z)) && enter < nearest) (nearest, hit.collider) = (enter, c);
        }
        return hit.collider != null;
    }
}

public class Rigidbody : Component {
    public Vector3 velocity;
    bool landed;
    public void AddForce (Vector3 force) => velocity = (N.Vector3) velocity + force * 0.02f;
    // Falls, and stops on top of what it lands on.
    public void Step () {
        velocity.y -= 9.81f * Time.deltaTime;
        Vector3 next = (N.Vector3) transform.position + velocity * Time.deltaTime;
        var below = Physics.OverlapBox (next, transform.half).Where (c => c.gameObject != gameObject).ToList ();
        if (below.Count > 0) {
            next.y = below.Max (c => c.transform.position.y + c.transform.half.Y) + transform.half.Y;
            velocity = default;
            if (!landed) foreach (var m in gameObject.components.OfType<MonoBehaviour> ()) m.Call ("OnCollisionEnter", new Collision ());
        }
        transform.position = next;
        landed = below.Count > 0;
    }
}

public class Renderer : Component { public Material material = new (); }

public class Material { public Color color; }

public class AudioClip : Object { public float length; }

public class AudioSource : Component {
    public AudioClip clip;
    float end;
    public bool isPlaying => Time.timeSinceLevelLoad < end;
    public void Play () => end = Time.timeSinceLevelLoad + clip.length;
}
