/*
 * Checks the three causes of a lost game, the Exit Game button at sea, and the retirement report
 * with its totals, then that leaving the report returns to the title with no tiles and a new game
 * starts with zero gold, legends and debt.
 */
using UnityEngine;
using Xunit;
using static Play;

public class EndTests
{
  [Theory]
  [InlineData ("crew", "Your entire crew has perished!")]
  [InlineData ("wreck", "You have shipwrecked!")]
  [InlineData ("mutiny", "Your crew has mutinied and thrown you overboard!")]
  public void GameOverReasons (string cause, string reason)
  {
    AtSea ();
    // Each branch drives a different value to zero; the mutiny case needs both morale and rum at
    // zero.
    if (cause == "crew")
      TheShip.Crew = new int[5];
    else if (cause == "wreck")
      TheShip.ShipCondition = 0;
    else
    {
      TheShip.CrewMorale = TheShip.Rum = 0;
      Run ();
      // Mutiny is rolled once per turn, not on the frames between turns.
      Assert.Equal (GameState.InGame, Gm.GetState ());
      Sail ();
    }
    // Two more seconds of frames give the end state time to be reached and drawn.
    Run (2);
    Assert.Equal (GameState.GameOver, Gm.GetState ());
    Assert.True (Shows (reason));
    Assert.Contains (Driver.Drawn, drawn => drawn.Texture == "failure splash");
  }

  [Fact]
  public void ExitGameAbandonsTheMission ()
  {
    AtSea ();
    Click ("Exit Game");
    Assert.True (TheShip.AbandonedMission);
    Assert.True (Shows ("You have abandoned your mission."));
  }

  [Fact]
  public void ReportTalliesAndExitStartsAfresh ()
  {
    Outfitter ();
    Event home = Prefab<Event_HomePort> ();
    SetSail (true);
    TheShip.LegendsFound = 1;
    TheShip.Gold = 2;
    // The tile's only event is the home port with weight 1 of 1.
    TileWith (new[] { home }, new[] { 1 }).TryEvent ();
    Run ();
    Click ("Yes, retire and tally my earnings");
    Assert.Contains (Driver.Drawn, drawn => drawn.Texture == "success splash");
    Assert.True (Shows ("You have returned safe from your journey and made a profit!"));
    // Discoveries are 1 legend × 5000 = 5000 and 2 gold × 100 = 200, totalling 5200.
    Assert.True (Shows ("Legends Proven\t\t\t\t\t\t\t\t\t\t1 (x5000)\t\t\t= $5000"));
    Assert.True (Shows ("Gold Plundered\t\t\t\t\t\t\t\t\t\t2 (x100)\t\t\t= $200"));
    Assert.True (Shows ("Total Value of Discoveries\t\t\t\t\t\t\t\t\t\t\t\t= $5200"));
    Assert.True (Shows ("FINAL RESULT\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t= $550"));
    Ship old = TheShip;
    Click ("Exit Game");
    Assert.Equal (GameState.Title, Gm.GetState ());
    Assert.Empty (Object.FindObjectsOfType (typeof(Tile)));
    Click ("Start Game");
    Click ("Prepare for your expedition");
    // The old ship converts to false because it was destroyed along with the old game.
    Assert.False (old);
    Assert.Equal (0, TheShip.Gold + TheShip.LegendsFound + TheShip.Debt);
  }
}
