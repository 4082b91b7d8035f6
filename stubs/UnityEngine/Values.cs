// Stands in for Unity's engine API: its value types, maths, time, input, log, inspector
// attributes and built-in components, with only the members that this project calls.
// Nothing is drawn or heard.
using System;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public Vector2 normalized => this * (x == 0 && y == 0 ? 1 : 1 / (float)Math.Sqrt(x * x + y * y));

    public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public override string ToString() => $"({x}, {y}, {z})";
}

// Keeps the Euler angles it was made from.
public struct Quaternion
{
    public Vector3 eulerAngles;

    public static Quaternion identity => new Quaternion();

    public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }
}

public static class Mathf
{
    public const float Rad2Deg = (float)(180 / Math.PI);

    public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);

    public static float Abs(float f) => Math.Abs(f);
}

public static class Random
{
    static System.Random source = new System.Random();

    public static int Range(int min, int max) => source.Next(min, max);

    public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public static class Input
{
    // In screen pixels, set by the program that does the engine's part.
    public static Vector3 mousePosition;
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}

public class SerializeField : Attribute
{
}

public class SpriteRenderer : Component
{
    public bool flipX;
    public Color color = new Color(1, 1, 1, 1);
}

public class ParticleSystem : Component
{
    public bool isPlaying;

    public void Play() => isPlaying = true;
}

// Plays only on an active object; deactivating the object stops it, activating it starts it when
// playOnAwake is set.
public class AudioSource : Component
{
    public bool loop, playOnAwake, isPlaying;

    public void Play() => isPlaying = gameObject.activeInHierarchy;
}

// An orthographic camera, orthographicSize world units from its centre to its top edge.
public class Camera : Component
{
    public float orthographicSize = 5;
    public int pixelWidth = 800, pixelHeight = 600;

    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        float unitsPerPixel = 2 * orthographicSize / pixelHeight;
        return transform.position + new Vector3((position.x - pixelWidth / 2f) * unitsPerPixel,
            (position.y - pixelHeight / 2f) * unitsPerPixel, position.z);
    }
}

public class Collider2D : Component
{
}
