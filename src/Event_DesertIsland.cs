/*
 * A one-option event whose fixed message says nothing is here; any choice ends the event and
 * reshows the ship.
 */
using UnityEngine;

public class Event_DesertIsland: Event
{
  public override void HandleChoice (int choice)
  {
    EndEvent ();
  }
  public override void SetupEvent ()
  {
    TitleText = "Desert Island";
    MainText = "This island is completely deserted. There is nothing for you here.";
    OptionText = new string[1];
    OptionText [0] = "Return to the ship";
  }
}
