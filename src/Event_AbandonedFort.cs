using UnityEngine;

public class Event_AbandonedFort: Event
{
  private int m_state;
  public int DeathChance = 25;
  public int TreasureChance = 10;
  public int GunpowderChance = 50;
  public int MinGold = 10;
  public int MaxGold = 20;
  public int MinGunpowder = 1;
  public int MaxGunpowder = 10;

  private void DoClimbingRisk ()
  {
    // Perform our climbing risk rolls!
    bool death = false;
    bool gunpowder = false;
    bool gold = false;

    // Did soldiers fall to their deaths?
    if (Random.Range (0, 100) < DeathChance)
    {
      death = true;
    }

    // Found gunpowder?
    if (Random.Range (0, 100) < GunpowderChance)
    {
      gunpowder = true;
    }

    // Found treasure?
    if (Random.Range (0, 100) < TreasureChance)
    {
      gold = true;
    }

    // The three rolls are independent, so a death can come together with either find.
    MainText = "Your men struggle up the cliff.";
    if (death)
    {
      gm.TheShip.KillRandomCrewman ();
      MainText += " One loses his footing and plummets to his untimely death hundreds of feet below.";
    }
    if (gunpowder)
    {
      // Random.Range on ints excludes the max, so this gives 1..9 barrels, still limited by cargo
      // room.
      gm.TheShip.Gunpowder = gm.TheShip.ChangeResource ("barrels of gunpowder", Random.Range (MinGunpowder, MaxGunpowder), gm.TheShip.Gunpowder, Ship.GunpowderWeight);
      MainText += "\n\nThere are old stores of gunpowder here!";
    }
    if (gold)
    {
      gm.TheShip.Gold = gm.TheShip.ChangeResource ("chests of gold", Random.Range (MinGold, MaxGold), gm.TheShip.Gold, Ship.GoldWeight);
      MainText += "\n\nAnd it's your lucky day: this fort is stocked with gold!";
    }

    if (!gold && !gunpowder)
    {
      MainText += " Unfortunately, whoever abandoned this fort took everything of value with them.";
    }

    // Only option left is to return to the ship
    OptionText = new string[1];
    OptionText [0] = "Return to the ship";
    // From state 1 on, any button ends the event.
    m_state = 1;
  }
  public override void HandleChoice (int choice)
  {
    switch (m_state)
    {
    case 0:
      // Initial options
      switch (choice)
      {
      case 0:
        // Climb up to the fort
        DoClimbingRisk ();
        break;
      case 1:
        // Return to the ship
        EndEvent ();
        break;
      }
      break;

    // After the climb, the only option is to return to the ship
    case 1:
      EndEvent ();
      break;
    }
  }
  public override void SetupEvent ()
  {
    TitleText = "Abandoned Fort";
    MainText = "There's an old abandoned fort up on the cliff that looks like it's seen more than a few battles. There might be some salvageable resources inside, but the climb looks dangerous.";
    OptionText = new string[2];
    // Set up our text strings
    OptionText [0] = "Climb up to the fort";
    OptionText [1] = "Return to the ship";
  }
}
