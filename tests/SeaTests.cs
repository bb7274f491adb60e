/*
 * Checks play at sea: keyboard and pointer movement, what arriving on a cell spends and reveals,
 * tile events, the storm and the status and message panels. Most tests start from Play.AtSea,
 * which has the storm moved off the map and tile events cleared. Center then places the ship where
 * all its neighbours exist.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class SeaTests
{
  static Vector3 Center ()
  {
    // Cell (3, 3) has a neighbour on every side, so any of the eight moves stays on the map. The
    // ship's own z offset is kept.
    TheShip.transform.position = new Vector3 (3f, 3f, Ship.ZOffset);
    return TheShip.transform.position;
  }

  [Fact]
  public void EveryMovementKeyGlidesToItsNeighbour ()
  {
    AtSea ();
    // A large stock keeps 28 moves from running out of food or rum.
    TheShip.Food = TheShip.Rum = 1000;
    Vector3 at = Center ();
    var moves = new (KeyCode key, float x, float y)[] {
      (KeyCode.LeftArrow, -1, 0), (KeyCode.RightArrow, 1, 0), (KeyCode.A, -1, 0), (KeyCode.D, 1, 0),
      (KeyCode.H, -1, 0), (KeyCode.L, 1, 0), (KeyCode.Keypad4, -1, 0), (KeyCode.Keypad6, 1, 0),
      (KeyCode.UpArrow, 0, 1), (KeyCode.DownArrow, 0, -1), (KeyCode.W, 0, 1), (KeyCode.S, 0, -1),
      (KeyCode.K, 0, 1), (KeyCode.J, 0, -1), (KeyCode.Keypad8, 0, 1), (KeyCode.Keypad2, 0, -1),
      (KeyCode.Q, -1, 1), (KeyCode.C, 1, -1), (KeyCode.Y, -1, 1), (KeyCode.N, 1, -1),
      (KeyCode.Keypad7, -1, 1), (KeyCode.Keypad3, 1, -1), (KeyCode.E, 1, 1), (KeyCode.Z, -1, -1),
      (KeyCode.U, 1, 1), (KeyCode.B, -1, -1), (KeyCode.Keypad9, 1, 1), (KeyCode.Keypad1, -1, -1) };
    foreach (var move in moves)
    {
      Vector3 to = at + new Vector3 (move.x, move.y, 0f);
      Driver.Press (move.key);
      // After 5 frames the ship must sit between the two cells, and after 20 more it must be
      // within 0.001 of the target.
      Run (5);
      Assert.True (Vector3.Distance (TheShip.transform.position, at) > 0.1f && Vector3.Distance (TheShip.transform.position, to) > 0.1f, move.key + " glides");
      Run ();
      Assert.True (Vector3.Distance (TheShip.transform.position, to) < 0.001f, move.key.ToString ());
      at = to;
    }
  }

  [Fact]
  public void PointerHighlightsAndClicksAdjacentTilesOnly ()
  {
    AtSea ();
    Vector3 at = Center ();
    // (5, 3) is two cells away, so it highlights red and a click does not move the ship. The
    // diagonal (4, 4) is adjacent, so it highlights green and a click moves there.
    Point (5, 3);
    Assert.Contains (Driver.Drawn, drawn => drawn.Texture == "highlight" && drawn.Color.Equals (Color.red));
    Point (5, 3, click: true);
    Assert.Equal (at, TheShip.transform.position);
    Point (4, 4);
    Assert.Contains (Driver.Drawn, drawn => drawn.Texture == "highlight" && drawn.Color.Equals (Color.green));
    Point (4, 4, click: true);
    Assert.Equal (new Vector3 (4f, 4f, Ship.ZOffset), TheShip.transform.position);
  }

  [Fact]
  public void ArrivalSpendsFoodAndRumAndRepairs ()
  {
    AtSea ();
    TheShip.ShipCondition = 50;
    TheShip.CrewMorale = 80;
    Sail ();
    // One move spends 10 food and 10 rum, adds 10 morale and adds 3 × RepairRate condition.
    Assert.Equal (new[] { 90, 90, 80 + 10, 50 + 3 * Ship.RepairRate }, new[] { TheShip.Food, TheShip.Rum, TheShip.CrewMorale, TheShip.ShipCondition });
    Assert.True (Shows ("Your engineers have made some repairs to the ship."));
  }

  [Fact]
  public void ArrivalRevealsAndCountsTheEightCellsAround ()
  {
    AtSea ();
    // Only the small-island weight is left, so every reveal yields a small island.
    Gm.ProbabilityOpenSea = Gm.ProbabilityMediumIsland = Gm.ProbabilityLargeIsland = 0;
    // Away from the home port's open-sea ring, so that every cell around the arrival is unexplored.
    float port = TheShip.transform.position.x;
    // x of 5 or 0 keeps the arrival cell away from the port's open-sea ring.
    TheShip.transform.position = new Vector3 (port < 4f ? 5f : 0f, TheShip.transform.position.y, Ship.ZOffset);
    Vector3 to = Sail ();
    int islands = 0;
    for (int x = -1; x <= 1; x++)
    {
      for (int y = -1; y <= 1; y++)
      {
        Tile tile = Gm.FindTileAtPosition (to + new Vector3 (x, y, 0f));
        // Cells off the map return no tile and are skipped. At a top or bottom edge only 5
        // neighbours exist, hence at least 5.
        if ((x != 0 || y != 0) && tile)
        {
          Assert.Equal (TileRole.SmallIsland, tile.Role);
          islands++;
        }
      }
    }
    Assert.True (islands >= 5);
    Assert.Equal (islands, TheShip.SmallIslandsFound);
  }

  [Fact]
  public void ArrivalRollsTheTileEventOnce ()
  {
    // The home port's events are cleared so that only the open-sea tile can open the desert
    // island.
    Meet<Event_DesertIsland> (desert => Gm.HomePortTile.EventProbability = new int[0]);
    Vector3 to = TheShip.transform.position;
    Tile port = ((Tile[])Object.FindObjectsOfType (typeof(Tile))).Single (tile => tile.Role == TileRole.HomePort);
    bool east = to.x > port.transform.position.x;
    Assert.True (Shows ("Desert Island"));
    Click ("Return to the ship");
    Assert.False (Shows ("Desert Island"));
    // Sailing back to port and out again lands on the same tile, and its event does not play a
    // second time.
    Press (east ? KeyCode.A : KeyCode.D);
    Press (east ? KeyCode.D : KeyCode.A);
    Assert.Equal (to, TheShip.transform.position);
    Assert.False (Shows ("Desert Island"));
  }

  [Theory]
  [InlineData (TileRole.OpenSea, "Tropical Storm")]
  [InlineData (TileRole.SmallIsland, "You have shipwrecked!")]
  public void SailingIntoTheStormOpensItsEventOnlyOnOpenSea (TileRole role, string result)
  {
    AtSea ();
    Vector3 at = Center ();
    Gm.Storm.transform.position = new Vector3 (at.x + 1f, at.y, Storm.ZOffset);
    // The storm's cell is given the row's role. Open sea opens the storm event, while a small
    // island wrecks the ship.
    Gm.FindTileAtPosition (Gm.Storm.transform.position).Role = role;
    Sail ();
    Assert.True (Shows (result));
  }

  [Fact]
  public void StatusPanelAndNewestFourMessagesFading ()
  {
    AtSea ();
    TheShip.DiseaseName = "Scurvy";
    Run (1);
    Assert.True (Shows ("Ship Condition\t\t\t100%"));
    Assert.True (Shows ("Food\t\t\t\t\t\t\t\t100 crates"));
    Assert.True (Shows ("Condition\t\t\t\t\t\tScurvy"));
    Assert.True (Shows ("Morale\t\t\t\t\t\t\t100%"));
    Gm.UIMessage ("Land ho!");
    Run (1);
    // Labels drawn in the bottom log band are the four newest messages, newest first.
    Drawn[] log = Driver.Drawn.Where (drawn => drawn.Rect.y > Screen.height - Gm.UIMessagesHeight && drawn.Kind == "Label").ToArray ();
    Assert.Equal (4, log.Length);
    Assert.Equal ("Land ho!", log [0].Text);
    Assert.EndsWith (", captain!", log [1].Text);
    Assert.Equal (new[] { "To move, click on a square or use the arrow keys, numpad, WASD, or vi keys.", "To explore an uncharted island, simply move onto its space." },
      log.Skip (2).Select (drawn => drawn.Text));
    // The newer message is drawn more opaque than the older one.
    Assert.True (log [0].Color.a > log [1].Color.a);
    // The lifetime divided by the frame time gives the frame count, after which the message is
    // fully transparent.
    Run ((int)(Gm.UIMessagesLifetime / Driver.FrameTime));
    Assert.Equal (0f, Driver.Drawn.Single (drawn => drawn.Text == "Land ho!").Color.a);
  }
}
