/*
 * An event that makes the crew eat extra food and rum. SetupEvent fixes both amounts from the crew
 * size as the event opens and quotes them, and the single choice removes them through the ship's
 * cargo accounting before ending the event.
 */
using UnityEngine;

public class Event_Doldrums: Event
{
  private int m_stage;
  private int foodConsumed;
  private int rumConsumed;
  public int MinFoodPerCrewman = 3;
  public int MaxFoodPerCrewman = 20;
  public int MinRumPerCrewman = 1;
  public int MaxRumPerCrewman = 1;
  public override void HandleChoice (int choice)
  {
    switch (m_stage)
    {
    case 0:
      // Remove resources
      gm.TheShip.Food = gm.TheShip.ChangeResource ("crates of food", -foodConsumed, gm.TheShip.Food, Ship.FoodWeight);
      gm.TheShip.Rum = gm.TheShip.ChangeResource ("barrels of rum", -rumConsumed, gm.TheShip.Rum, Ship.RumWeight);
      EndEvent ();
      break;
    }
  }
  public override void SetupEvent ()
  {
    // Determine food and rum to eat
    int crewCount = gm.TheShip.GetCrewCount ();
    // Random.Range with int arguments excludes its maximum, so each crewman eats 3 to 19 crates;
    // capping at the stock keeps the quoted figure equal to what is removed, e.g. 4 crew rolling
    // 10 want 40, but with 25 aboard only 25.
    foodConsumed = Mathf.Min (Random.Range (MinFoodPerCrewman, MaxFoodPerCrewman) * crewCount, gm.TheShip.Food);
    // Random.Range(1, 1) returns 1, so rum is exactly one barrel per crewman, capped by stock.
    rumConsumed = Mathf.Min (Random.Range (MinRumPerCrewman, MaxRumPerCrewman) * crewCount, gm.TheShip.Rum);

    // Set up our text strings
    TitleText = "Doldrums";
    MainText = "We lost our tailwind and got stuck in the doldrums for a few days, unable to move. The crew consumed an extra " + foodConsumed.ToString () + " crates of food and " + rumConsumed.ToString () + " barrels of rum before the winds finally picked up again.";
    OptionText = new string[1];
    OptionText [0] = "Well, that's irritating";
  }
}
