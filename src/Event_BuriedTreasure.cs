using UnityEngine;

public class Event_BuriedTreasure: Event
{
  /// <summary>
  /// 0 is the first choice and 1 is after digging; any button in state 1 ends the event.
  /// </summary>
  public int m_state;
  public int TreasureChance = 25;
  public int MinGold = 1;
  public int MaxGold = 10;
  public override void HandleChoice (int choice)
  {
    switch (m_state)
    {
    case 0:
      // Initial options
      switch (choice)
      {
      case 0:
        // Dig it up!
        // Check if we have treasure
        if (Random.Range (0, 100) < TreasureChance)
        {
          // Gives 1..9 chests because the int max is exclusive; cargo room may cut this further.
          gm.TheShip.Gold = gm.TheShip.ChangeResource ("chests of gold", Random.Range (MinGold, MaxGold), gm.TheShip.Gold, Ship.GoldWeight);
          MainText = "Your men have unearthed buried treasure!";
          OptionText = new string[1];
          OptionText [0] = "Return to the ship";
        }
        // Gold was not found
        else
        {
          gm.UIMessage ("");
          MainText = "Your men dig for hours, but find nothing. Must've been a red herring.";
          OptionText = new string[1];
          OptionText [0] = "Return to the ship";
        }
        // Both outcomes leave a single "return" option.
        m_state = 1;
        break;

      case 1:
        // Return to the ship
        EndEvent ();
        break;
      }
      break;

    // After the dig, the only option is to return to the ship
    case 1:
      EndEvent ();
      break;
    }
  }
  public override void SetupEvent ()
  {
    TitleText = "Mysterious Island";
    MainText = "There's a strange marker on the beach. Perhaps someone buried some treasure on this island?";
    OptionText = new string[2];
    // Set up our text strings
    OptionText [0] = "Dig it up!";
    OptionText [1] = "Return to the ship";
  }
}
