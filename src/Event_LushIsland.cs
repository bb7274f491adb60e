/*
 * Offers a harvest of a jungle island. Harvesting adds food and may infect the crew, and then any
 * further answer ends the event. Declining at the start also ends it.
 */
using UnityEngine;

public class Event_LushIsland : Event
{
	public int m_state;

	public int MinFood = 10;
	public int MaxFood = 30;
	public int DiseaseChance = 25;

	public override void HandleChoice (int choice) {
		switch (m_state)
		{
		case 0:
			switch (choice)
			{
			case 0: // harvest the island
				// The food is 10 to 29 crates because the maximum is excluded. It is added before
				// the disease roll, so the haul is kept either way.
				int numFood = Random.Range(MinFood, MaxFood);
				MainText = "Your men harvested " + numFood.ToString() + " crates' worth of food from the island.";
				gm.TheShip.Food = gm.TheShip.ChangeResource("crates of food", numFood, gm.TheShip.Food, Ship.FoodWeight);
				// A DiseaseChance of 25 means a roll of 0 to 24 out of 0 to 99 infects the crew.
				if (Random.Range(0,100) < DiseaseChance) {
					gm.TheShip.InflictDisease("Malaria", 5, 50);
					MainText += " Unfortunately, they've also contracted Malaria in the process.";
				}		
				OptionText = new string[1];
				OptionText[0] = "Return to the ship";
				m_state = 1;
				break;
			case 1: // return to the ship
				EndEvent();
				break;
			}
			break;
		case 1:
			EndEvent();
			break;
		}
	}


	public override void SetupEvent () {
		TitleText = "Lush Island";
		MainText = "This small jungle island is overgrown with fruit-bearing trees. We could take quite a haul... but sometimes these islands harbor exotic diseases. What should we do?";
		OptionText = new string[2];
		OptionText[0] = "Harvest the island's bounty";
		OptionText[1] = "Return to the ship";
	}
}
