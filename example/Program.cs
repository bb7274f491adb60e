/*
 * Runs the game as a console loop: it builds the scene, runs about a second of frames, then
 * repeatedly prints what the last frame drew plus a text map, reads a line and turns it into a
 * Driver click, pointer move or key press. Only a line that Do accepts advances time, so a
 * rejected line just reprints the same screen. Both Show and Do count buttons in the order the
 * last frame drew them.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The host: builds the scene, runs the frames, prints what the GUI drew and the map, and turns
/// each line typed into a click, a key or a pointer move.
/// </summary>
public static class Program
{
  // One character per TileRole, in the enum's order.
  const string RoleMarks = "~smL?H";

  public static void Main ()
  {
    GM gm = Scene.Build ();
    // The first run lets Start and OnGUI fire, so Driver.Drawn holds something to show before the
    // first prompt.
    Run ();
    while (!Driver.QuitCalled)
    {
      Show (gm);
      Console.Write ("> ");
      string line = Console.ReadLine ();
      // End of input stops the loop; otherwise only Application.Quit ends it, through QuitCalled.
      if (line == null)
        break;
      if (Do (line.Split (' ', StringSplitOptions.RemoveEmptyEntries)))
        Run ();
    }
  }

  // About one second of game time.
  static void Run ()
  {
    // With FrameTime 0.05 this is Math.Round(20) = 20 frames.
    for (int i = 0; i < Math.Round (1f / Driver.FrameTime); i++)
    {
      Driver.Frame ();
      // Shift stays set only for the first frame, the one that handles the click.
      Driver.Shift = false;
    }
  }

  static bool Do (string[] words)
  {
    int number, x, y;
    KeyCode key;
    if (words.Length == 0)
      return false;
    if (int.TryParse (words [0], out number))
    {
      Drawn[] buttons = Driver.Drawn.Where (drawn => drawn.Kind == "Button").ToArray ();
      // Numbers start at 1, so "3" picks the third button drawn.
      if (number < 1 || number > buttons.Length)
        return Say ("There is no button " + number + ".");
      Rect rect = buttons [number - 1].Rect;
      Driver.Shift = words.Length > 1 && words [1] == "shift";
      Driver.Click (rect.x + rect.width / 2, rect.y + rect.height / 2);
    }
    else if ((words [0] == "tile" || words [0] == "point") && words.Length == 3 && int.TryParse (words [1], out x) && int.TryParse (words [2], out y))
    {
      // The stub camera gives y going up; subtracting from Screen.height gives GUI y going down.
      // For "tile 2 3": x = 112 + 2.5 * 84 = 322, y = 768 - (96 + 3.5 * 84) = 378.
      Vector3 screen = Camera.main.WorldToScreenPoint (new Vector3 (x, y, 0f));
      if (words [0] == "tile")
        Driver.Click (screen.x, Screen.height - screen.y);
      else
        Driver.Point (screen.x, Screen.height - screen.y);
    }
    else if (Enum.TryParse (words [0], true, out key) && Enum.IsDefined (key))
      Driver.Press (key);
    else
      return Say ("Type a button's number (add 'shift' for 10x), a key (w a s d, h j k l, y u b n, q e z c, UpArrow, Keypad8, ...), 'tile X Y' or 'point X Y'.");
    return true;
  }

  /// <summary>
  /// Returns false so callers can return it directly as "nothing to run".
  /// </summary>
  static bool Say (string text)
  {
    Console.WriteLine (text);
    return false;
  }

  static void Show (GM gm)
  {
    Console.WriteLine ();
    int button = 0;
    foreach (Drawn drawn in Driver.Drawn)
    {
      // Text drawn fully transparent (a faded message) is not seen.
      if (drawn.Color.a <= 0f)
        continue;
      if (drawn.Kind == "Button")
        Console.WriteLine ("[" + ++button + "] " + drawn.Text);
      else if (drawn.Kind == "Texture")
        Console.WriteLine ("<" + drawn.Texture + ">" + Tint (drawn.Color));
      else if (!string.IsNullOrEmpty (drawn.Text))
        Console.WriteLine (Regex.Replace (drawn.Text, "\t+", "   "));
    }
    Console.WriteLine ("Music volume: " + gm.gameObject.GetComponent<AudioSource> ().volume);

    // Only active scene objects are found, so no map is printed while no tiles exist.
    Tile[] tiles = (Tile[])UnityEngine.Object.FindObjectsOfType (typeof(Tile));
    if (tiles.Length == 0)
      return;
    // Cells that no tile covers keep the default '\0' character.
    char[,] map = new char[gm.MapWidth, gm.MapHeight];
    foreach (Tile tile in tiles)
      Mark (map, tile.transform.position, RoleMarks [(int)tile.Role]);
    // Storm and ship are marked after the tiles, and the ship last, so the ship's mark wins on a
    // shared cell.
    if (gm.Storm.gameObject.active)
      Mark (map, gm.Storm.transform.position, '*');
    Mark (map, gm.TheShip.transform.position, '@');
    Console.WriteLine ("   " + string.Join (" ", Enumerable.Range (0, gm.MapWidth)));
    // Rows print from the highest y down, so larger y appears higher on screen.
    for (int y = gm.MapHeight - 1; y >= 0; y--)
    {
      Console.Write (y + "  ");
      for (int x = 0; x < gm.MapWidth; x++)
        Console.Write (map [x, y] + " ");
      Console.WriteLine ();
    }
    Console.WriteLine ("~ open sea  s/m/L small/medium/large island  ? unexplored  H home port  @ ship  * storm");
  }

  static void Mark (char[,] map, Vector3 position, char mark)
  {
    // Rounds to the nearest cell; a position outside the map throws IndexOutOfRangeException.
    map [(int)Math.Round (position.x), (int)Math.Round (position.y)] = mark;
  }

  static string Tint (Color color)
  {
    // Equality is exact per component, so a near-white tint prints its four numbers.
    if (color.Equals (Color.white))
      return "";
    if (color.Equals (Color.red))
      return " (red)";
    if (color.Equals (Color.green))
      return " (green)";
    return " (" + color.r + ", " + color.g + ", " + color.b + ", " + color.a + ")";
  }
}
