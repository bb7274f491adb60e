// Stand-in for the Unity engine: objects, game objects and components, with the scene held by Driver.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public class Object
  {
    public string name;
    internal bool destroyed;

    // False for null and for destroyed objects, as in Unity.
    public static implicit operator bool (Object obj)
    {
      return !ReferenceEquals (obj, null) && !obj.destroyed;
    }

    public static void Destroy (Object obj)
    {
      GameObject gameObject = (GameObject)obj;
      gameObject.destroyed = true;
      foreach (Component each in gameObject.components)
        each.destroyed = true;
      Driver.scene.Remove (gameObject);
    }

    // Copies the original's game object with all its components; public fields are copied as the
    // serializer does, so arrays are new while references to other objects stay as they are.
    public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
    {
      GameObject source = original is Component component ? component.gameObject : (GameObject)original;
      GameObject copy = new GameObject (source.name + "(Clone)");
      Object result = copy;
      foreach (Component each in source.components)
      {
        Component made = each is Transform ? copy.transform : copy.Add (each.GetType ());
        foreach (FieldInfo field in each.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance))
        {
          object value = field.GetValue (each);
          field.SetValue (made, value is Array array ? array.Clone () : value);
        }
        if (each == original)
          result = made;
      }
      copy.transform.position = position;
      copy.transform.rotation = rotation;
      return result;
    }

    // Only active objects in the scene, never prefabs, as an array of the asked type.
    public static Object[] FindObjectsOfType (Type type)
    {
      Object[] found = Driver.ActiveComponents ().Where (type.IsInstanceOfType).ToArray ();
      Array typed = Array.CreateInstance (type, found.Length);
      Array.Copy (found, typed, found.Length);
      return (Object[])typed;
    }

    public static Object FindObjectOfType (Type type)
    {
      return FindObjectsOfType (type).FirstOrDefault ();
    }
  }

  public class GameObject: Object
  {
    internal readonly List<Component> components = new List<Component> ();
    public bool active = true;
    public Transform transform { get; }

    public GameObject (string name)
    {
      this.name = name;
      transform = AddComponent<Transform> ();
      Driver.scene.Add (this);
    }

    internal Component Add (Type type)
    {
      Component component = (Component)Activator.CreateInstance (type);
      component.gameObject = this;
      components.Add (component);
      return component;
    }

    public T AddComponent<T> () where T: Component
    {
      return (T)Add (typeof(T));
    }

    public T GetComponent<T> () where T: Component
    {
      return components.OfType<T> ().FirstOrDefault ();
    }
  }

  public class Component: Object
  {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
  }

  public class Transform: Component
  {
    public Vector3 position;
    public Quaternion rotation;
  }

  public class MonoBehaviour: Component
  {
    internal bool started;
  }

  public class AudioSource: Component
  {
    public float volume = 1f;
  }

  public class GUISkin: Object
  {
  }

  public class Texture: Object
  {
  }
}
