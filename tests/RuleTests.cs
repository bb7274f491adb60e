/*
 * Exercises the game rules one at a time. Each test reaches a scene state through the Play helpers
 * (title, outfitter or at sea), sets ship, tile or manager fields by hand, then calls a rule
 * method or sails one cell and asserts on fields, counters and drawn text. Tests that raise a
 * static chance restore it in finally, because static values would otherwise carry over into later
 * tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class RuleTests
{
  [Fact]
  public void ChangeResourceKeepsToCargoRoomAndStock ()
  {
    AtSea ();
    TheShip.CargoUsed = Ship.CargoCapacity - 5;
    // Room is 5 and rum weighs 2, so only 2 of the 4 barrels fit: stock goes from 10 to 12, cargo
    // rises by 4 to capacity - 1, and 2 barrels are reported as left behind.
    Assert.Equal (12, TheShip.ChangeResource ("barrels of rum", 4, 10, Ship.RumWeight));
    Assert.Equal (Ship.CargoCapacity - 1, TheShip.CargoUsed);
    // The left-behind notice is the second-newest message, so another message follows it in the
    // log.
    Assert.Equal ("The cargo hold is full. 2 barrels of rum had to be left behind.", ((UIMessage)Gm.UIMessages [Gm.UIMessages.Count - 2]).message);
    // Removing 50 from 12 clamps at 0. Cargo drops by 12 × 2 = 24, to capacity - 25.
    Assert.Equal (0, TheShip.ChangeResource ("barrels of rum", -50, 12, Ship.RumWeight));
    Assert.Equal (Ship.CargoCapacity - 25, TheShip.CargoUsed);
  }

  [Fact]
  public void KillRandomCrewmanFindsTheOnlyManAndSparesAnEmptyCrew ()
  {
    AtSea ();
    // Only slot 3 holds men, so the random pick must land there, and CrewUsed must fall with it.
    TheShip.Crew = new[] { 0, 0, 0, 2, 0 };
    TheShip.CrewUsed = 2;
    TheShip.KillRandomCrewman ();
    Assert.Equal (new[] { 0, 0, 0, 1, 0 }, TheShip.Crew);
    Assert.Equal (1, TheShip.CrewUsed);
    // With no crew at all, the call returns and leaves the counts unchanged.
    TheShip.Crew = new int[5];
    TheShip.KillRandomCrewman ();
    Assert.Equal (new int[5], TheShip.Crew);
  }

  [Fact]
  public void TryEventPicksByWeightOnceUntilReset ()
  {
    Outfitter ();
    Event fishing = Prefab<Event_FishingGround> (), desert = Prefab<Event_DesertIsland> ();
    SetSail (true);
    // Weights of 0 and 5 force the desert island. The second TryEvent spawns nothing more, and
    // only Reset lets the tile fire again.
    Tile tile = TileWith (new[] { fishing, desert }, new[] { 0, 5 });
    tile.TryEvent ();
    tile.TryEvent ();
    Run ();
    Assert.Single (Object.FindObjectsOfType (typeof(Event_DesertIsland)));
    Click ("Return to the ship");
    tile.Reset ();
    tile.TryEvent ();
    Run ();
    Assert.True (Shows ("Desert Island"));
  }

  [Fact]
  public void TryEventNullSlotIsNothingButCountsAsTried ()
  {
    Outfitter ();
    Event desert = Prefab<Event_DesertIsland> ();
    SetSail (true);
    // The null slot wins first with weight 5 and spawns nothing. It still marks the tile as tried,
    // so the later weights that favour the desert island have no effect.
    Tile tile = TileWith (new[] { null, desert }, new[] { 5, 0 });
    tile.TryEvent ();
    tile.EventProbability = new[] { 0, 5 };
    tile.TryEvent ();
    Run ();
    Assert.Empty (Object.FindObjectsOfType (typeof(Event)));
  }

  [Theory]
  [InlineData (1, 0, 0, 0, TileRole.OpenSea)]
  [InlineData (0, 1, 0, 0, TileRole.SmallIsland)]
  [InlineData (0, 0, 1, 0, TileRole.MediumIsland)]
  [InlineData (0, 0, 0, 1, TileRole.LargeIsland)]
  public void RevealTileBandsAndCounts (int openSea, int small, int medium, int large, TileRole role)
  {
    // Each row gives weight 1 to a single role, so the reveal must produce that role and add to
    // that role's island counter only.
    AtSea ();
    Gm.ProbabilityOpenSea = openSea;
    Gm.ProbabilitySmallIsland = small;
    Gm.ProbabilityMediumIsland = medium;
    Gm.ProbabilityLargeIsland = large;
    Tile unexplored = ((Tile[])Object.FindObjectsOfType (typeof(Tile))).First (tile => tile.Role == TileRole.Unexplored);
    Tile revealed = Gm.RevealTile (unexplored);
    Assert.Equal (role, revealed.Role);
    // The unexplored tile is destroyed and replaced, so Unity's bool check on it is false.
    // Revealing a tile that is already revealed returns that same tile.
    Assert.False (unexplored);
    Assert.Same (revealed, Gm.RevealTile (revealed));
    Assert.Equal (new[] { small, medium, large }, new[] { TheShip.SmallIslandsFound, TheShip.MediumIslandsFound, TheShip.LargeIslandsFound });
  }

  [Fact]
  public void UIMessageKeepsTheNewestFour ()
  {
    Title ();
    for (int i = 0; i < 6; i++)
      Gm.UIMessage ("line " + i);
    // Six messages are added and only the newest four remain, oldest first.
    Assert.Equal (new[] { "line 2", "line 3", "line 4", "line 5" }, Gm.UIMessages.Cast<UIMessage> ().Select (line => line.message));
  }

  [Fact]
  public void ReportNamesTheFirstReasonInOrder ()
  {
    AtSea ();
    // Shipwreck, a dead crew and mutiny are all set at once. Only the shipwreck reason shows, so
    // it is checked before the others.
    TheShip.ShipCondition = 0;
    TheShip.Crew = new int[5];
    TheShip.CrewMutinied = true;
    Run (2);
    Assert.True (Shows ("You have shipwrecked!"));
    Assert.False (Shows ("Your entire crew has perished!"));
  }

  [Fact]
  public void OutfitterClampsToCargoRoomBerthsAndZero ()
  {
    Outfitter ();
    Click ("Default Loadout");
    // Shift buys ten at a time, yet cannons stop at 3. Cargo goes from 430 to 480, and a fourth
    // cannon would exceed 500.
    Click ("+", shift: true, nth: 3);
    Assert.Equal (3, TheShip.Cannons);
    Assert.Equal (480, TheShip.CargoUsed);
    Click ("+", nth: 3);
    Assert.Equal (3, TheShip.Cannons);
    // Berths are full at 10 of 10, so hiring a deckhand leaves the row at 3. Shift-selling stops
    // at 0, not below, and refunds 3 × DeckhandsCost.
    Click ("+", nth: 5);
    Assert.Equal (3, TheShip.Crew [0]);
    Click ("-", shift: true, nth: 5);
    Assert.Equal (0, TheShip.Crew [0]);
    Assert.Equal (7, TheShip.CrewUsed);
    Assert.Equal (4650 + Ship.CannonsCost - 3 * Ship.DeckhandsCost, TheShip.Debt);
  }

  [Fact]
  public void UpkeepStarvesWithoutFoodAndFretsWithoutRum ()
  {
    int chance = Ship.StarvationChance;
    Ship.StarvationChance = 100;
    try
    {
      AtSea ();
      TheShip.Food = TheShip.Rum = 0;
      Sail ();
      // The missing food and the missing rum each cost 10 morale, and the forced starvation kills
      // one of the 10 men.
      Assert.Equal (100 - 10 - 10, TheShip.CrewMorale);
      Assert.Equal (9, TheShip.GetCrewCount ());
      Assert.True (Shows ("The crew grows restless in the absence of rum."));
    }
    finally
    {
      Ship.StarvationChance = chance;
    }
  }

  [Fact]
  public void UpkeepTreatsDiseaseWithMedicineElseItKills ()
  {
    AtSea ();
    TheShip.InflictDisease ("Malaria", 1, 100);
    Sail ();
    // The first day of malaria uses up the default 10 medicine and nobody dies.
    Assert.Equal (0, TheShip.Medicine);
    Assert.Equal (10, TheShip.GetCrewCount ());
    TheShip.DiseaseTurnsLeft = 1;
    // Emptying slot 3 takes the crew from 10 to 9. The next sail, with no medicine left, kills one
    // more to reach 8, and the sail after that clears the disease.
    TheShip.Crew [3] = 0;
    Sail ();
    Assert.Equal (8, TheShip.GetCrewCount ());
    Sail ();
    Assert.Equal ("", TheShip.DiseaseName);
    Assert.True (Shows ("The crew's Malaria has cleared up."));
  }

  [Fact]
  public void UpkeepScurvyStrikesAHealthyCrewByChance ()
  {
    int chance = Ship.ScurvyChance;
    // With the chance forced to 100, a healthy crew catches scurvy on the first move.
    Ship.ScurvyChance = 100;
    try
    {
      AtSea ();
      Sail ();
      Assert.Equal ("Scurvy", TheShip.DiseaseName);
    }
    finally
    {
      Ship.ScurvyChance = chance;
    }
  }
}
