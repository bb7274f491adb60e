// Stand-in for the Unity engine: the immediate-mode GUI, recording every draw for the host.
namespace UnityEngine
{
  public class GUIContent
  {
    public string text, tooltip;

    public GUIContent (string text, string tooltip)
    {
      this.text = text;
      this.tooltip = tooltip;
    }
  }

  // One thing the GUI drew: Kind is Box, Label, Button or Texture.
  public class Drawn
  {
    public string Kind, Text, Texture;
    public Color Color;
    public Rect Rect;
  }

  public static class GUI
  {
    public static GUISkin skin;
    public static Color color = Color.white;
    public static string tooltip = "";

    static void Record (string kind, Rect rect, string text, Texture texture = null)
    {
      Driver.Drawn.Add (new Drawn { Kind = kind, Rect = rect, Text = text, Texture = texture ? texture.name : null, Color = color });
    }

    static void Record (string kind, Rect rect, GUIContent content)
    {
      Record (kind, rect, content.text);
      if (rect.Contains (Driver.pointerX, Driver.pointerY))
        tooltip = content.tooltip;
    }

    public static void Box (Rect rect, string text)
    {
      Record ("Box", rect, text);
    }

    public static void Label (Rect rect, string text)
    {
      Record ("Label", rect, text);
    }

    public static void Label (Rect rect, GUIContent content)
    {
      Record ("Label", rect, content);
    }

    public static void DrawTexture (Rect rect, Texture texture)
    {
      Record ("Texture", rect, null, texture);
    }

    // True in the frame of a click inside the rect; the first such button takes the click.
    public static bool Button (Rect rect, string text)
    {
      return Button (rect, new GUIContent (text, ""));
    }

    public static bool Button (Rect rect, GUIContent content)
    {
      Record ("Button", rect, content);
      if (!Driver.clicked || !rect.Contains (Driver.pointerX, Driver.pointerY))
        return false;
      Driver.clicked = false;
      return true;
    }
  }
}
