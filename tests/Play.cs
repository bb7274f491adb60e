using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scene as a user would: clicks buttons by their text, presses keys, points at
/// and clicks map cells, and lets about a second of game time pass after each.
/// </summary>
static class Play
{
  public static GM Gm;

  public static Ship TheShip { get { return Gm.TheShip; } }

  public static GM Title ()
  {
    Driver.Reset ();
    Gm = Scene.Build ();
    Driver.Frame ();
    return Gm;
  }

  public static void Run (int frames = 20)
  {
    for (int i = 0; i < frames; i++)
      Driver.Frame ();
  }

  public static string[] Buttons ()
  {
    return Driver.Drawn.Where (drawn => drawn.Kind == "Button").Select (drawn => drawn.Text).ToArray ();
  }

  public static bool Shows (string text)
  {
    return Driver.Drawn.Any (drawn => drawn.Text != null && drawn.Text.Contains (text));
  }

  public static void Click (string text, bool shift = false, int nth = 0)
  {
    Drawn button = Driver.Drawn.Where (drawn => drawn.Kind == "Button" && drawn.Text == text).ElementAt (nth);
    Driver.Shift = shift;
    Driver.Click (button.Rect.x + 1, button.Rect.y + 1);
    Driver.Frame ();
    Driver.Shift = false;
    Run ();
  }

  public static void Press (KeyCode key)
  {
    Driver.Press (key);
    Run ();
  }

  public static void Point (int x, int y, bool click = false)
  {
    Vector3 screen = Camera.main.WorldToScreenPoint (new Vector3 (x, y, 0f));
    if (click)
      Driver.Click (screen.x, Screen.height - screen.y);
    else
      Driver.Point (screen.x, Screen.height - screen.y);
    Run ();
  }

  public static void Outfitter ()
  {
    Title ();
    Click ("Start Game");
    Click ("Prepare for your expedition");
  }

  public static void AtSea ()
  {
    Outfitter ();
    SetSail (true);
  }

  // Sets sail with the default loadout and moves the storm off the map; quiet: no tile has events.
  public static void SetSail (bool quiet)
  {
    if (quiet)
    {
      foreach (Tile tile in Gm.TilePrefabs.Append (Gm.HomePortTile))
      {
        tile.Events = new Event[0];
        tile.EventProbability = new int[0];
      }
    }
    Click ("Default Loadout");
    Click ("Set Sail!");
    Gm.Storm.transform.position = new Vector3 (-10f, -10f, Storm.ZOffset);
  }

  // Sails one cell east, or west at the east edge; returns the cell sailed to.
  public static Vector3 Sail ()
  {
    bool east = TheShip.transform.position.x < Gm.MapWidth - 1;
    Vector3 to = TheShip.transform.position + new Vector3 (east ? 1f : -1f, 0f, 0f);
    Press (east ? KeyCode.D : KeyCode.A);
    return to;
  }

  // The ship's tile, given these events and weights.
  public static Tile TileWith (Event[] events, int[] weights)
  {
    Tile tile = Gm.FindTileAtPosition (TheShip.transform.position);
    tile.Events = events;
    tile.EventProbability = weights;
    return tile;
  }

  public static T Prefab<T> () where T: Event
  {
    return Gm.TilePrefabs.Append (Gm.HomePortTile).SelectMany (tile => tile.Events).Append (Gm.Storm.StormEvent).OfType<T> ().First ();
  }

  // Every open-sea tile holds only this event; the first move meets it.
  public static void Meet<T> (System.Action<T> setup = null) where T: Event
  {
    Outfitter ();
    T prefab = Prefab<T> ();
    setup?.Invoke (prefab);
    Gm.TilePrefabs [0].Events = new Event[] { prefab };
    Gm.TilePrefabs [0].EventProbability = new[] { 1 };
    SetSail (false);
    Sail ();
  }
}
