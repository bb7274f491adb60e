// Stand-in for the Unity engine: the value types and the maths the game's scripts use.
using System;

namespace UnityEngine
{
  public struct Vector3
  {
    public float x, y, z;
    public static Vector3 zero { get { return new Vector3 (0f, 0f, 0f); } }

    public Vector3 (float x, float y, float z)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static Vector3 operator + (Vector3 a, Vector3 b)
    {
      return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static Vector3 operator - (Vector3 a, Vector3 b)
    {
      return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static Vector3 operator * (Vector3 a, float d)
    {
      return new Vector3 (a.x * d, a.y * d, a.z * d);
    }

    public static float Distance (Vector3 a, Vector3 b)
    {
      Vector3 d = a - b;
      return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
    }
  }

  public struct Quaternion
  {
    /// <summary>
    /// This stub's Quaternion holds no components, so identity is just an empty value; Unity's
    /// identity is (0, 0, 0, 1).
    /// </summary>
    public static Quaternion identity { get { return new Quaternion (); } }
  }

  public struct Rect
  {
    public float x, y, width, height;

    public Rect (float x, float y, float width, float height)
    {
      this.x = x;
      this.y = y;
      this.width = width;
      this.height = height;
    }

    internal bool Contains (float px, float py)
    {
      return px >= x && px < x + width && py >= y && py < y + height;
    }
  }

  public struct Color
  {
    public float r, g, b, a;
    public static Color white { get { return new Color (1f, 1f, 1f, 1f); } }
    public static Color gray { get { return new Color (0.5f, 0.5f, 0.5f, 1f); } }
    public static Color red { get { return new Color (1f, 0f, 0f, 1f); } }
    public static Color green { get { return new Color (0f, 1f, 0f, 1f); } }

    public Color (float r, float g, float b, float a)
    {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }
  }

  public static class Mathf
  {
    public static float Clamp (float value, float min, float max)
    {
      // Math.Clamp throws when min exceeds max, unlike Unity's Mathf.Clamp, which returns a value
      // without throwing.
      return Math.Clamp (value, min, max);
    }

    public static int Clamp (int value, int min, int max)
    {
      return Math.Clamp (value, min, max);
    }

    public static int Min (int a, int b)
    {
      return Math.Min (a, b);
    }

    public static int Max (int a, int b)
    {
      return Math.Max (a, b);
    }

    public static int Abs (int value)
    {
      return Math.Abs (value);
    }
  }

  public static class Random
  {
    static readonly System.Random source = new System.Random ();

    // Excludes max; gives min when max <= min.
    public static int Range (int min, int max)
    {
      return max <= min ? min : source.Next (min, max);
    }
  }
}
