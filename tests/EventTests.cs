/*
 * Each test opens one event with Meet and forces its chances to 100 or 0 so the random outcome is
 * fixed, clicks the event's buttons by their text, then checks stores, crew, game state and the
 * text shown. The expected numbers assume the ship starts with 10 crew, 90 food, 90 rum, 10
 * gunpowder and condition 100. Closed checks that no event is left running and that the ship is
 * active again.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class EventTests
{
  static void Closed ()
  {
    // Only active scene objects are found, so an empty result means no live event remains.
    Assert.Empty (Object.FindObjectsOfType (typeof(Event)));
    Assert.True (TheShip.gameObject.active);
  }

  [Fact]
  public void AbandonedFortClimbFindsGunpowderAndGoldButCostsAMan ()
  {
    // With all three chances at 100, every outcome happens: one man dies (10 to 9), gunpowder
    // rises above 10 and gold reaches at least 10.
    Meet<Event_AbandonedFort> (fort => fort.DeathChance = fort.GunpowderChance = fort.TreasureChance = 100);
    Assert.True (Shows ("Abandoned Fort"));
    Click ("Climb up to the fort");
    Assert.True (Shows ("plummets to his untimely death"));
    Assert.True (Shows ("stocked with gold"));
    Assert.Equal (9, TheShip.GetCrewCount ());
    Assert.True (TheShip.Gunpowder > 10 && TheShip.Gold >= 10);
    Click ("Return to the ship");
    Closed ();
  }

  [Fact]
  public void AbandonedFortReturnLeavesAtOnce ()
  {
    Meet<Event_AbandonedFort> ();
    Click ("Return to the ship");
    Closed ();
    Assert.Equal (10, TheShip.GetCrewCount ());
  }

  [Theory]
  [InlineData (100, "unearthed buried treasure")]
  [InlineData (0, "Must've been a red herring")]
  public void BuriedTreasureDig (int chance, string text)
  {
    // At 100 the dig always finds gold and at 0 never, which the gold check mirrors.
    Meet<Event_BuriedTreasure> (treasure => treasure.TreasureChance = chance);
    Assert.True (Shows ("Mysterious Island"));
    Click ("Dig it up!");
    Assert.True (Shows (text));
    Assert.Equal (chance > 0, TheShip.Gold > 0);
    Click ("Return to the ship");
    Closed ();
  }

  [Fact]
  public void DesertIslandHasNothing ()
  {
    Meet<Event_DesertIsland> ();
    Assert.True (Shows ("completely deserted"));
    Click ("Return to the ship");
    Closed ();
  }

  [Fact]
  public void DoldrumsEatExtraFoodAndRum ()
  {
    // With 3 food per crewman and 10 crew, 30 extra crates go, leaving 90 - 30 = 60; rum drops by
    // 10 to 80.
    Meet<Event_Doldrums> (doldrums => doldrums.MinFoodPerCrewman = doldrums.MaxFoodPerCrewman = 3);
    Assert.True (Shows ("consumed an extra 30 crates of food and 10 barrels of rum"));
    Click ("Well, that's irritating");
    Assert.Equal (new[] { 90 - 30, 90 - 10 }, new[] { TheShip.Food, TheShip.Rum });
    Closed ();
  }

  [Fact]
  public void FishingGroundAddsFoodAndMorale ()
  {
    // Morale gain is fixed at 15, so 50 becomes exactly 65.
    Meet<Event_FishingGround> (fishing => fishing.MinMorale = fishing.MaxMorale = 15);
    TheShip.CrewMorale = 50;
    Click ("Yes, fish these lively waters!");
    Assert.True (TheShip.Food >= 90 + 30);
    Assert.Equal (65, TheShip.CrewMorale);
    Click ("Continue exploring");
    Closed ();
  }

  [Fact]
  public void HomePortOffersRetirementAgainUntilTaken ()
  {
    Outfitter ();
    // A new empty array on the open-sea prefab means sailing onto sea starts no event; assigning a
    // new array leaves the island prefabs' shared one untouched.
    Gm.TilePrefabs [0].EventProbability = new int[0];
    SetSail (false);
    Tile port = Gm.FindTileAtPosition (TheShip.transform.position);
    Vector3 to = Sail ();
    // Picks the key that steps back toward the port along x: A when the ship moved to a larger x,
    // otherwise D.
    KeyCode back = to.x > port.transform.position.x ? KeyCode.A : KeyCode.D;
    Press (back);
    Assert.True (Shows ("Do you wish to retire from your journey?"));
    Click ("No, continue exploring");
    Closed ();
    // After declining, leaving and returning offers retirement again.
    Sail ();
    Press (back);
    Click ("Yes, retire and tally my earnings");
    Assert.Equal (GameState.GameOver, Gm.GetState ());
    Assert.True (Shows ("FINAL RESULT"));
  }

  [Fact]
  public void KrakenVolleyWinsALegend ()
  {
    Meet<Event_Kraken> (kraken => kraken.InitialAttackChance = 100);
    // Exit Game is drawn first, then the event's two choices; the volley costs 2 gunpowder, 10 to
    // 8.
    Assert.Equal (new[] { "Exit Game", "Try to outrun it", "Fire all cannons!" }, Buttons ());
    Click ("Fire all cannons!");
    Assert.Equal (10 - 2, TheShip.Gunpowder);
    Click ("That was a close one!");
    Assert.Equal (1, TheShip.LegendsFound);
    Closed ();
  }

  [Fact]
  public void KrakenOutrunWinsALegend ()
  {
    Meet<Event_Kraken> (kraken => kraken.EscapeChance = 100);
    Click ("Try to outrun it");
    Assert.Equal (1, TheShip.LegendsFound);
    Closed ();
  }

  [Fact]
  public void KrakenDefeatLosesTheCrew ()
  {
    // With both chances at 0, escape and the volley both fail, and the crew is lost for good.
    Meet<Event_Kraken> (kraken => kraken.EscapeChance = kraken.InitialAttackChance = 0);
    Click ("Try to outrun it");
    Assert.True (Shows ("It's too fast, we can't get away!"));
    Click ("Fire all cannons!");
    Click ("Accept the inevitable");
    Assert.True (Shows ("tasty meal"));
    Click ("Well, that's depressing");
    Assert.Equal (GameState.GameOver, Gm.GetState ());
    Assert.True (Shows ("Your entire crew has perished!"));
    Assert.True (Shows ("Total Crew\t\t\t\t\t0 members"));
  }

  [Fact]
  public void LostWorldDinosaurEscapeAndLegend ()
  {
    // KillChance 100 makes the dinosaur take one man, 10 to 9.
    Meet<Event_LostWorld> (world => world.KillChance = 100);
    Click ("Explore the island");
    Assert.True (Shows ("it just ate one of your men"));
    Assert.Equal (9, TheShip.GetCrewCount ());
    Click ("Run like hell!");
    Assert.True (Shows ("cast off before the dinosaur can eat you"));
    Click ("What a relief!");
    Assert.Equal (1, TheShip.LegendsFound);
    Closed ();
  }

  [Fact]
  public void LushIslandHarvestBringsFoodAndMalaria ()
  {
    // DiseaseChance 100 always gives malaria; food rises by at least 10.
    Meet<Event_LushIsland> (lush => lush.DiseaseChance = 100);
    Click ("Harvest the island's bounty");
    Assert.True (TheShip.Food >= 90 + 10);
    Assert.Equal ("Malaria", TheShip.DiseaseName);
    Click ("Return to the ship");
    Closed ();
  }

  [Fact]
  public void PiratesInterceptCrippleBoardAndPlunder ()
  {
    // All three offensive chances at 100 take the full path: intercept, cripple, board and
    // plunder.
    Meet<Event_PirateAttack> (pirates => pirates.OffensiveMoveChance = pirates.OffensiveAttackChance = pirates.CrippledBoardChance = 100);
    Click ("Set course to intercept: catch them off guard!");
    Click ("Hit them with our cannons!");
    Assert.True (Shows ("crippled the pirate ship"));
    Click ("Prepare to board");
    Assert.True (Shows ("the pirates' bounty is ours"));
    Assert.True (TheShip.Crew [(int)CrewRole.Soldier] >= 1);
    int cargo = TheShip.CargoUsed;
    Click ("Plunder their bounty!");
    // Plunder may add cargo but must never reduce it.
    Assert.True (TheShip.CargoUsed >= cargo);
    Closed ();
  }

  [Fact]
  public void PiratesFailedBoardingLosesTheSoldiers ()
  {
    Meet<Event_PirateAttack> (pirates => {
      // The failed boarding costs every soldier; 10 crew shown as 7 means 3 soldiers were lost.
      pirates.OffensiveMoveChance = pirates.DefensiveBoardChance = 100;
      pirates.OffensiveBoardChance = 0;
    });
    Click ("Set course to intercept: catch them off guard!");
    Click ("Prepare to board");
    Assert.Equal (0, TheShip.Crew [(int)CrewRole.Soldier]);
    Assert.True (Shows ("Total Crew\t\t\t\t\t7 members"));
    Click ("Stand firm and prepare to be boarded");
    Assert.True (Shows ("defeated the pirate boarding party"));
  }

  [Fact]
  public void PiratesOutrunFailsThenDefeatEndsTheGame ()
  {
    // Escape and both desperate rolls at 0 make each step fail, ending with the crew murdered.
    Meet<Event_PirateAttack> (pirates => pirates.EscapeChance = pirates.DesperateAttackChance = pirates.DesperateBoardChance = 0);
    Click ("Try to outrun it and avoid a confrontation");
    // After the failed escape only the volley and the standoff are offered besides Exit Game.
    Assert.Equal (new[] { "Exit Game", "Hit them with our cannons!", "Stand firm and prepare to be boarded" }, Buttons ());
    Click ("Hit them with our cannons!");
    Click ("Stand firm and prepare to be boarded");
    Assert.True (Shows ("murdered the crew"));
    Click ("Well, that's depressing");
    Assert.True (Shows ("Your entire crew has perished!"));
    Assert.True (Shows ("Total Crew\t\t\t\t\t0 members"));
  }

  [Fact]
  public void PiratesAwaitAndRepelTheBoarders ()
  {
    // DefensiveBoardChance 100 means awaiting them always repels the boarders.
    Meet<Event_PirateAttack> (pirates => pirates.DefensiveBoardChance = 100);
    Click ("Ready weapons and await their arrival");
    Click ("Stand firm and prepare to be boarded");
    Assert.True (Shows ("defeated the pirate boarding party"));
    Click ("Good, we'll live to fight another day");
    Closed ();
  }

  [Fact]
  public void PiratesCountervolleySinksTheShip ()
  {
    Meet<Event_PirateAttack> (pirates => {
      // The volley misses at 0, and the fixed 100 damage takes condition from 100 to 0, a
      // shipwreck.
      pirates.OffensiveMoveChance = 100;
      pirates.OffensiveAttackChance = 0;
      pirates.MinShipDamage = pirates.MaxShipDamage = 100;
    });
    Click ("Set course to intercept: catch them off guard!");
    Click ("Hit them with our cannons!");
    Click ("Abandon ship!");
    Assert.True (Shows ("You have shipwrecked!"));
  }

  [Fact]
  public void StormRiddenOutDamagesTheShip ()
  {
    Meet<Event_Storm> (storm => {
      // Riding it out always succeeds and costs exactly 20, leaving 100 - 20 = 80.
      storm.EndureChance = 100;
      storm.MinDamage = storm.MaxDamage = 20;
    });
    Click ("Batten down the hatches and ride it out");
    Assert.True (Shows ("ride out the storm safely"));
    Assert.Equal (80, TheShip.ShipCondition);
    Click ("Well, that's depressing");
    Closed ();
  }

  [Fact]
  public void StormNotClearedWrecksTheShip ()
  {
    // EscapeChance 0 means trying to clear the storm always wrecks the ship.
    Meet<Event_Storm> (storm => storm.EscapeChance = 0);
    Click ("Try to get clear of it");
    Assert.True (Shows ("The storm has dashed your ship apart!"));
    Click ("Well, that's depressing");
    Assert.True (Shows ("You have shipwrecked!"));
  }
}
