/*
 * Plays the Lost World island in three steps. Exploring rolls the chance of losing a crewman, a
 * second answer shows the escape, and a third awards the legend and ends the event. Turning back
 * at the start ends it with no legend.
 */
using UnityEngine;

public class Event_LostWorld : Event
{
	int m_stage;

	public int KillChance = 25;

	public override void HandleChoice (int choice) {
		switch (m_stage)
		{
		case 0:
			switch (choice)
			{
			case 0: // explore the island
				// KillChance is a percent tested against 0 to 99, so 25 loses one crewman one time
				// in four. Both outcomes move to the same next stage.
				if (Random.Range(0, 100) < KillChance) {
					gm.TheShip.KillRandomCrewman();
					m_stage = 1;
					MainText = "It's a fuckin' DINOSAUR! Those aren't supposed to exist! And it just ate one of your men!";
					OptionText = new string[1];
					OptionText[0] = "Run like hell!";	
				} else {
					m_stage = 1;
					MainText = "It's a fuckin' DINOSAUR! Those aren't supposed to exist!";
					OptionText = new string[1];
					OptionText[0] = "Run like hell!";	
				}
				break;
			case 1:
				EndEvent();
				break;
			}
			break;
		case 1:
			// This stage only shows the escape text; the legend is granted on the answer after it.
			MainText = "You run back to the ship and cast off before the dinosaur can eat you.";
			OptionText = new string[1];
			OptionText[0] = "What a relief!";
			m_stage = 2;
			break;
		case 2:
			gm.TheShip.LegendsFound++;
			gm.UIMessage("You have discovered a new legend: the Lost World.");
			EndEvent();
			break;
		}
	}


	public override void SetupEvent () {
		TitleText = "Lost World";
		MainText = "This hidden island has been forgotten by time. Ancient trees tower over you, and in the distance you hear a roar like nothing you've ever heard before.";
		OptionText = new string[2];
		OptionText[0] = "Explore the island";
		OptionText[1] = "Return to the ship";
	}
}
