// Plain stand-in for the Unity engine: only the members that src/ and the example call, in Unity's conventions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>A point or direction in space.</summary>
public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 down => new Vector3(0, -1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 right => new Vector3(1, 0, 0);
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => this / magnitude;

    public float this[int i]
    {
        get => i == 0 ? x : i == 1 ? y : z;
        set => this = new Vector3(i == 0 ? value : x, i == 1 ? value : y, i == 2 ? value : z);
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

/// <summary>A rotation; Euler angles turn about Z, then X, then Y, and read back from 0 to 360.</summary>
public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        double half = angle * Math.PI / 360;
        Vector3 v = axis.normalized * (float)Math.Sin(half);
        return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
    }

    public static Quaternion Euler(float x, float y, float z) =>
        AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

    // World up is kept: the direction's yaw and pitch, no roll.
    public static Quaternion LookRotation(Vector3 forward)
    {
        Vector3 f = forward.normalized;
        return Euler(Pitch(f), Degrees(Math.Atan2(f.x, f.z)), 0);
    }

    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    public Vector3 eulerAngles
    {
        get
        {
            Vector3 f = this * Vector3.forward, r = this * Vector3.right, u = this * Vector3.up;
            return new Vector3(Pitch(f), Degrees(Math.Atan2(f.x, f.z)), Degrees(Math.Atan2(r.y, u.y)));
        }
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 axis = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(axis, v) * 2;
        return v + t * q.w + Vector3.Cross(axis, t);
    }

    private static float Pitch(Vector3 forward) => Degrees(Math.Asin(Math.Clamp(-forward.y, -1, 1)));
    private static float Degrees(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);
}

/// <summary>A colour.</summary>
public struct Color
{
    public float r, g, b;

    public Color(float r, float g, float b) => (this.r, this.g, this.b) = (r, g, b);

    public override string ToString() => $"({r:F2}, {g:F2}, {b:F2})";
}

/// <summary>Base of everything in a scene.</summary>
public class Object
{
    public static T[] FindObjectsOfType<T>() => GameObject.scene.SelectMany(o => o.components).OfType<T>().ToArray();
}

/// <summary>An object in the scene, with its components.</summary>
public class GameObject : Object
{
    // The live objects; a scene load clears them.
    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal readonly List<Component> components = new List<Component>();

    public Transform transform { get; }

    public GameObject()
    {
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

/// <summary>A part of a GameObject.</summary>
public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

/// <summary>A pose relative to the parent; setting the parent keeps the local pose.</summary>
public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = new Vector3(1, 1, 1);

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 eulerAngles
    {
        get => rotation.eulerAngles;
        set => rotation = Quaternion.Euler(value.x, value.y, value.z);
    }

    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * Vector3.right;
    public Vector3 up => rotation * Vector3.up;

    public void RotateAround(Vector3 point, Vector3 axis, float angle)
    {
        Quaternion turn = Quaternion.AngleAxis(angle, axis);
        position = point + turn * (position - point);
        rotation = turn * rotation;
    }
}

/// <summary>Base of the scripts.</summary>
public class MonoBehaviour : Component
{
}

/// <summary>A body of mass 1, moved by Physics.Simulate.</summary>
public class Rigidbody : Component
{
    public Vector3 velocity;
    public bool isKinematic;
    public bool freezeRotation;
    internal Vector3 force;

    public void AddForce(Vector3 force) => this.force += force;
}

/// <summary>A box, the unit cube scaled by localScale.</summary>
public class Collider : Component
{
    // The nearest face ahead; a ray from inside hits nothing.
    public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
    {
        Quaternion back = Quaternion.Inverse(transform.rotation);
        Vector3 o = back * (ray.origin - transform.position), d = back * ray.direction, normal = Vector3.zero;
        float near = float.NegativeInfinity, far = float.PositiveInfinity;
        for (int i = 0; i < 3; i++)
        {
            float half = transform.localScale[i] / 2, t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
            // Parallel to these two faces: a miss unless between them.
            if (d[i] == 0)
            {
                t1 = Math.Abs(o[i]) > half ? float.PositiveInfinity : float.NegativeInfinity;
                t2 = float.PositiveInfinity;
            }
            if (Math.Min(t1, t2) > near)
            {
                near = Math.Min(t1, t2);
                normal = Vector3.zero;
                normal[i] = -Math.Sign(d[i]);
            }
            far = Math.Min(far, Math.Max(t1, t2));
        }
        hitInfo = new RaycastHit { distance = near, normal = transform.rotation * normal };
        return near >= 0 && near <= far && near <= maxDistance;
    }
}

/// <summary>A ray with a normalised direction.</summary>
public struct Ray
{
    public Vector3 origin, direction;

    public Ray(Vector3 origin, Vector3 direction) => (this.origin, this.direction) = (origin, direction.normalized);
}

/// <summary>Where a ray hit.</summary>
public struct RaycastHit
{
    public float distance;
    public Vector3 normal;
}

/// <summary>Ray casts at every collider, and the physics step.</summary>
public static class Physics
{
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = new RaycastHit { distance = float.PositiveInfinity };
        foreach (Collider collider in Object.FindObjectsOfType<Collider>())
        {
            if (collider.Raycast(new Ray(origin, direction), out RaycastHit hit, maxDistance) && hit.distance < hitInfo.distance)
            {
                hitInfo = hit;
            }
        }
        return hitInfo.distance <= maxDistance;
    }

    // No gravity, no collisions: forces since the last step add to the velocity.
    public static void Simulate(float step)
    {
        foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
        {
            if (!body.isKinematic)
            {
                body.velocity += body.force * step;
                body.transform.position += body.velocity * step;
            }
            body.force = Vector3.zero;
        }
    }
}

/// <summary>Layers a ray may hit.</summary>
public struct LayerMask
{
}

/// <summary>Something drawn; nothing is.</summary>
public class Renderer : Component
{
    public bool enabled = true;
}

/// <summary>A line through points.</summary>
public class LineRenderer : Renderer
{
    public int positionCount;

    public void SetPositions(Vector3[] positions)
    {
    }
}

/// <summary>A trail.</summary>
public class TrailRenderer : Renderer
{
    public bool emitting;
}

/// <summary>Particles.</summary>
public class ParticleSystem : Component
{
    public bool enableEmission;
    public float startSpeed;
}

/// <summary>A light.</summary>
public class Light : Component
{
    public Color color;
}

/// <summary>Text in the scene.</summary>
public class TextMesh : Component
{
    public string text;
}

/// <summary>A camera; the first is the main one.</summary>
public class Camera : Component
{
    public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();
}

/// <summary>A terrain; the first is the active one.</summary>
public class Terrain : Component
{
    public TerrainData terrainData;

    public static Terrain activeTerrain => Object.FindObjectsOfType<Terrain>().FirstOrDefault();
}

/// <summary>A terrain's size and its trees.</summary>
public class TerrainData
{
    public Vector3 size;
    public TreeInstance[] treeInstances;
}

/// <summary>A tree, placed from 0 to 1 over the terrain.</summary>
public struct TreeInstance
{
    public Vector3 position;
}

/// <summary>A shader's named colours.</summary>
public class Material
{
    private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

    public void SetColor(string name, Color value) => colors[name] = value;
    public Color GetColor(string name) => colors.GetValueOrDefault(name);
}

/// <summary>Settings that outlive scene loads.</summary>
public static class RenderSettings
{
    public static Material skybox = new Material();
}

/// <summary>Frames of 0.01 s, as the example runs them.</summary>
public static class Time
{
    public static float timeScale = 1;
    public static float deltaTime => 0.01f * timeScale;
}

/// <summary>Float helpers.</summary>
public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static bool Approximately(float a, float b) => Math.Abs(a - b) < 1e-6f;
}

/// <summary>Random numbers.</summary>
public static class Random
{
    public static float value => (float)System.Random.Shared.NextDouble();
}

/// <summary>The log, on standard error.</summary>
public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
}
