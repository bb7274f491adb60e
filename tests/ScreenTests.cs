/*
 * Walks the title screen, intro and outfitter through clicks on drawn buttons. The assertions
 * check the labels drawn, the state the game manager reports, the music volume and the ship's
 * stock, debt, cargo and crew. Buttons are picked by text and by occurrence, so "+" and "-" rows
 * are selected by their nth position.
 */
using UnityEngine;
using Xunit;
using static Play;

public class ScreenTests
{
  [Fact]
  public void TitleShowsArtVersionAndFourButtons ()
  {
    Title ();
    Assert.Contains (Driver.Drawn, drawn => drawn.Texture == "title");
    Assert.True (Shows ("Version 4.27.2010"));
    // The title buttons must appear in exactly this order.
    Assert.Equal (new[] { "Start Game", "About", "Toggle Music", "Quit" }, Buttons ());
  }

  [Fact]
  public void AboutShowsTheTextAndReturns ()
  {
    Title ();
    Click ("About");
    Assert.True (Shows ("Created by"));
    Click ("Return to title");
    Assert.Equal (GameState.Title, Gm.GetState ());
  }

  [Fact]
  public void ToggleMusicFlipsTheVolume ()
  {
    Title ();
    // The music source lives on the game manager's own object. Each toggle flips its volume
    // between 1 and 0.
    AudioSource music = Gm.gameObject.GetComponent<AudioSource> ();
    Click ("Toggle Music");
    Assert.Equal (0f, music.volume);
    Click ("Toggle Music");
    Assert.Equal (1f, music.volume);
  }

  [Fact]
  public void QuitEndsTheProgram ()
  {
    Title ();
    Click ("Quit");
    Assert.True (Driver.QuitCalled);
  }

  [Fact]
  public void IntroLeadsToTheOutfitterWithANewShip ()
  {
    Title ();
    Click ("Start Game");
    Assert.True (Shows ("You are an intrepid explorer in the Age of Sail"));
    Click ("Prepare for your expedition");
    Assert.Equal (GameState.Outfitter, Gm.GetState ());
    // A Unity object converts to true here, so the new ship exists.
    Assert.True (TheShip);
    Assert.True (Shows ("Debt: $0"));
  }

  [Fact]
  public void ResourceRowsBuyAndSellWithShiftAndTooltip ()
  {
    Outfitter ();
    // The second "+" is the rum row: shift adds 10 and a plain "-" removes 1. Nine barrels cost
    // $90 and weigh 18.
    Click ("+", shift: true, nth: 1);
    Assert.Equal (10, TheShip.Rum);
    Click ("-", nth: 1);
    Assert.Equal (9, TheShip.Rum);
    Assert.Equal (9 * Ship.RumCost, TheShip.Debt);
    Assert.Equal (9 * Ship.RumWeight, TheShip.CargoUsed);
    Assert.True (Shows ("Debt: $90\t\t\t\tCargo 18 / 500"));
    Assert.True (Shows (Ship.RumDescription));
  }

  [Fact]
  public void CrewRowsHireAndDismiss ()
  {
    Outfitter ();
    // The eighth "+" is the soldier row. Two hires and one dismissal leave one soldier on the debt
    // and the crew counter.
    Click ("+", nth: 7);
    Click ("+", nth: 7);
    Click ("-", nth: 7);
    Assert.Equal (1, TheShip.Crew [(int)CrewRole.Soldier]);
    Assert.Equal (1, TheShip.CrewUsed);
    Assert.True (Shows ("Debt: $" + Ship.SoldiersCost));
    Assert.True (Shows ("Crew 1 / 10"));
  }

  [Fact]
  public void DefaultAndClearLoadout ()
  {
    Outfitter ();
    // The Default Loadout replaces the earlier purchase rather than adding to it, so food reads
    // exactly 100.
    Click ("+");
    Click ("Default Loadout");
    Assert.Equal (new[] { 100, 100, 10, 2, 10 }, new[] { TheShip.Food, TheShip.Rum, TheShip.Medicine, TheShip.Cannons, TheShip.Gunpowder });
    Assert.Equal (new[] { 3, 3, 3, 1, 0 }, TheShip.Crew);
    Assert.True (Shows ("Debt: $4650\t\t\t\tCargo 430 / 500\t\t\t\tCrew 10 / 10"));
    Click ("Clear Loadout");
    Assert.True (Shows ("Debt: $0\t\t\t\tCargo 0 / 500\t\t\t\tCrew 0 / 10"));
    Assert.Equal (0, TheShip.GetCrewCount ());
  }

  [Fact]
  public void SetSailNeedsCrewAndBuildsTheMap ()
  {
    Outfitter ();
    // Set Sail! is left out of the drawn buttons until crew is hired.
    Assert.DoesNotContain ("Set Sail!", Buttons ());
    Assert.True (Shows ("Add some crew members"));
    Click ("Default Loadout");
    Click ("Set Sail!");

    Tile[] tiles = (Tile[])Object.FindObjectsOfType (typeof(Tile));
    Assert.Equal (64, tiles.Length);
    Vector3 port = TheShip.transform.position;
    Assert.Equal (TileRole.HomePort, Gm.FindTileAtPosition (port).Role);
    foreach (Tile tile in tiles)
    {
      float distance = Vector3.Distance (tile.transform.position, port);
      if (tile.Role != TileRole.HomePort)
        Assert.Equal (distance < 1.5f ? TileRole.OpenSea : TileRole.Unexplored, tile.Role);
    }
    Assert.True (Vector3.Distance (port, Gm.Storm.transform.position) > 2f);
    Assert.Contains (Driver.Drawn, drawn => drawn.Text != null && drawn.Text.StartsWith ("Welcome to ") && drawn.Text.EndsWith (", captain!"));
    Assert.True (Shows ("Keep an eye on your supplies"));
    // The welcome and the hints fill the log to its cap of four.
    Assert.Equal (4, Gm.UIMessages.Count);
  }
}
