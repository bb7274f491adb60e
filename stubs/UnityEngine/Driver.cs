// Stand-in for the Unity engine: the host's driver that runs frames, sends the messages by name,
// and feeds keys, Shift and the pointer; with Time, Input, Camera, Application and Debug.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public static class Driver
  {
    public static float FrameTime = 0.05f;
    internal static readonly List<GameObject> scene = new List<GameObject> ();
    internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode> ();
    internal static float pointerX = -1f, pointerY = -1f;
    internal static bool clicked;
    static MonoBehaviour hovered;

    // What the GUI drew in the last frame, in order.
    public static List<Drawn> Drawn { get; } = new List<Drawn> ();
    public static bool Shift;
    public static bool QuitCalled { get; internal set; }

    // Empties the scene and starts the clock again.
    public static void Reset ()
    {
      scene.Clear ();
      pressed.Clear ();
      Drawn.Clear ();
      Time.time = 0f;
      Shift = clicked = QuitCalled = false;
      pointerX = pointerY = -1f;
      hovered = null;
    }

    // Keeps the object only as a template: it gets no messages and is never found.
    public static void MakePrefab (GameObject gameObject)
    {
      scene.Remove (gameObject);
    }

    public static void Press (KeyCode key)
    {
      pressed.Add (key);
    }

    // Puts the pointer at a GUI point (y going down).
    public static void Point (float x, float y)
    {
      pointerX = x;
      pointerY = y;
    }

    public static void Click (float x, float y)
    {
      Point (x, y);
      clicked = true;
    }

    public static void Frame ()
    {
      MonoBehaviour[] behaviours = ActiveComponents ().OfType<MonoBehaviour> ().ToArray ();
      foreach (MonoBehaviour behaviour in behaviours)
      {
        if (Live (behaviour) && !behaviour.started)
        {
          behaviour.started = true;
          Send (behaviour, "Start");
        }
      }

      MonoBehaviour under = UnderPointer ();
      if (under != hovered)
      {
        if (hovered && Live (hovered))
          Send (hovered, "OnMouseExit");
        hovered = under;
        if (under)
          Send (under, "OnMouseEnter");
      }

      foreach (MonoBehaviour behaviour in behaviours)
      {
        if (Live (behaviour) && behaviour.started)
          Send (behaviour, "Update");
      }

      Drawn.Clear ();
      foreach (MonoBehaviour behaviour in behaviours)
      {
        if (Live (behaviour) && behaviour.started)
        {
          GUI.color = Color.white;
          GUI.tooltip = "";
          Send (behaviour, "OnGUI");
        }
      }

      // A click that no button took goes to the object under the pointer.
      if (clicked && hovered && Live (hovered))
        Send (hovered, "OnMouseDown");
      clicked = false;
      pressed.Clear ();
      Time.time += FrameTime;
    }

    // The components of the scene's active objects, in creation order.
    internal static IEnumerable<Component> ActiveComponents ()
    {
      return scene.Where (gameObject => gameObject.active).SelectMany (gameObject => gameObject.components);
    }

    static bool Live (MonoBehaviour behaviour)
    {
      return behaviour && behaviour.gameObject.active;
    }

    static MethodInfo Message (Type type, string name)
    {
      for (; type != typeof(MonoBehaviour); type = type.BaseType)
      {
        MethodInfo method = type.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
        if (method != null)
          return method;
      }
      return null;
    }

    static void Send (MonoBehaviour behaviour, string name)
    {
      Message (behaviour.GetType (), name)?.Invoke (behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    // The front-most started object with mouse messages in the world cell under the pointer.
    static MonoBehaviour UnderPointer ()
    {
      int x, y;
      if (!Camera.main.Cell (pointerX, Screen.height - pointerY, out x, out y))
        return null;
      return ActiveComponents ().OfType<MonoBehaviour> ().Where (behaviour => behaviour.started && Message (behaviour.GetType (), "OnMouseDown") != null)
        .Where (behaviour => Math.Round (behaviour.transform.position.x) == x && Math.Round (behaviour.transform.position.y) == y)
        .OrderBy (behaviour => behaviour.transform.position.z).FirstOrDefault ();
    }
  }

  public static class Time
  {
    public static float time;
  }

  public static class Input
  {
    public static bool GetKeyDown (KeyCode key)
    {
      return Driver.pressed.Contains (key);
    }

    public static bool GetKey (KeyCode key)
    {
      return Driver.Shift && (key == KeyCode.LeftShift || key == KeyCode.RightShift);
    }
  }

  public enum KeyCode
  {
    A, B, C, D, E, H, J, K, L, N, Q, S, U, W, Y, Z,
    UpArrow, DownArrow, LeftArrow, RightArrow,
    Keypad1, Keypad2, Keypad3, Keypad4, Keypad6, Keypad7, Keypad8, Keypad9,
    LeftShift, RightShift
  }

  public static class Screen
  {
    public static int width { get { return 1024; } }
    public static int height { get { return 768; } }
  }

  // A fixed orthographic view: the 8x8 map fills the area left of the 128-pixel status panel,
  // above the message log.
  public class Camera
  {
    const float CellSize = 84f, Left = 112f, Bottom = 96f;
    public static Camera main { get; } = new Camera ();

    // Screen space, with y going up.
    public Vector3 WorldToScreenPoint (Vector3 position)
    {
      return new Vector3 (Left + (position.x + 0.5f) * CellSize, Bottom + (position.y + 0.5f) * CellSize, position.z + 10f);
    }

    internal bool Cell (float screenX, float screenY, out int x, out int y)
    {
      x = (int)Math.Floor ((screenX - Left) / CellSize);
      y = (int)Math.Floor ((screenY - Bottom) / CellSize);
      return x >= 0 && x < 8 && y >= 0 && y < 8;
    }
  }

  public static class Application
  {
    public static void Quit ()
    {
      Driver.QuitCalled = true;
    }
  }

  public static class Debug
  {
    public static void Log (object message)
    {
      Console.Error.WriteLine (message);
    }
  }
}
