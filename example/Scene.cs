/*
 * Builds, in code, the object named GM together with the references it is given, a live Storm
 * object and every prefab it refers to. Prefab creates each template and removes it from the
 * scene, so templates get no messages and are never found. Each tile takes two parallel arrays,
 * events and weights, paired by index; a null event is a weighted "nothing". TilePrefabs holds
 * open sea at 0, small islands at 1 to 3, medium at 4 to 6 and large at 7 to 9.
 */
using UnityEngine;

/// <summary>
/// Builds in code what the game's scene holds: the GM object with its inspector fields wired, the
/// storm, and the ship, tile and event prefabs. Art is blank placeholder textures with names.
/// </summary>
public static class Scene
{
  public static GM Build ()
  {
    GameObject gmObject = new GameObject ("GM");
    GM gm = gmObject.AddComponent<GM> ();
    // Program.Show reads the music volume from this AudioSource.
    gmObject.AddComponent<AudioSource> ();
    gm.GuiSkin = new GUISkin { name = "skin" };
    gm.TitleTexture = Blank ("title");
    gm.ShellBackground = Blank ("shell background");
    gm.AARSuccessTexture = Blank ("success splash");
    gm.AARFailureTexture = Blank ("failure splash");
    gm.ShipPrefab = Prefab<Ship> ("Ship");

    // The storm is created without MakePrefab, so it stays in the scene and receives frame
    // messages; only its event is a template.
    gm.Storm = new GameObject ("Storm").AddComponent<Storm> ();
    gm.Storm.StormEvent = EventPrefab<Event_Storm> ("Tropical Storm");

    // A null slot is a weighted "nothing happens".
    Event[] openSea = { EventPrefab<Event_FishingGround> ("Fishing Ground"), EventPrefab<Event_Doldrums> ("Doldrums"),
      EventPrefab<Event_PirateAttack> ("Pirates"), EventPrefab<Event_Kraken> ("Kraken"), null };
    Event treasure = EventPrefab<Event_BuriedTreasure> ("Buried Treasure");
    Event lush = EventPrefab<Event_LushIsland> ("Lush Island");
    Event fort = EventPrefab<Event_AbandonedFort> ("Abandoned Fort");
    // Treasure, lush and fort are single prefabs referenced from several lists.
    Event[] small = { EventPrefab<Event_DesertIsland> ("Desert Island"), treasure, lush };
    Event[] medium = { fort, treasure, lush };
    Event[] large = { EventPrefab<Event_LostWorld> ("Lost World"), fort, lush };
    // All nine island prefabs share this one array object, so changing an element changes every
    // one of them.
    int[] islandWeights = { 40, 30, 30 };

    gm.TilePrefabs = new Tile[10];
    // The weights pair with openSea by index: 8 fishing, 5 doldrums, 6 pirates, 2 kraken, 79
    // nothing, 100 in all.
    gm.TilePrefabs [0] = TilePrefab ("Open Sea", TileRole.OpenSea, openSea, new[] { 8, 5, 6, 2, 79 });
    for (int i = 0; i < 3; i++)
    {
      gm.TilePrefabs [1 + i] = TilePrefab ("Small Island " + (i + 1), TileRole.SmallIsland, small, islandWeights);
      gm.TilePrefabs [4 + i] = TilePrefab ("Medium Island " + (i + 1), TileRole.MediumIsland, medium, islandWeights);
      gm.TilePrefabs [7 + i] = TilePrefab ("Large Island " + (i + 1), TileRole.LargeIsland, large, islandWeights);
    }
    // Unexplored tiles get empty event and weight arrays.
    gm.UnexploredTile = TilePrefab ("Unexplored", TileRole.Unexplored, new Event[0], new int[0]);
    gm.HomePortTile = TilePrefab ("Home Port", TileRole.HomePort, new Event[] { EventPrefab<Event_HomePort> ("Home Port") }, new[] { 1 });
    return gm;
  }

  static Texture Blank (string name)
  {
    return new Texture { name = name };
  }

  static T Prefab<T> (string name) where T: Component
  {
    GameObject gameObject = new GameObject (name);
    // The GameObject constructor adds the object to the scene, so it is removed here before its
    // component is added.
    Driver.MakePrefab (gameObject);
    return gameObject.AddComponent<T> ();
  }

  static Event EventPrefab<T> (string name) where T: Event
  {
    T prefab = Prefab<T> (name);
    // Each event's splash is named after it, for example "Doldrums splash".
    prefab.SplashTexture = Blank (name + " splash");
    return prefab;
  }

  static Tile TilePrefab (string name, TileRole role, Event[] events, int[] weights)
  {
    Tile tile = Prefab<Tile> (name);
    tile.Role = role;
    tile.HighlightTexture = Blank ("highlight");
    tile.Events = events;
    tile.EventProbability = weights;
    return tile;
  }
}
