/*
 * Runs a two-step fishing encounter. SetupEvent offers to fish or move on. HandleChoice uses
 * m_stage to apply the catch on the first answer and to close the event on the next.
 */
using UnityEngine;

public class Event_FishingGround : Event
{
	/// <summary>
	/// Stage 0 waits for the first answer. Stage 1 only waits for the player to continue.
	/// </summary>
	int m_stage;

	public int MinFoodPerCrewman = 3;
	public int MaxFoodPerCrewman = 20;
	public int MinRumPerCrewman = 1;
	public int MaxRumPerCrewman = 1;
	public int MinMorale = 10;
	public int MaxMorale = 30;

	public override void HandleChoice (int choice) {
		switch (m_stage)
		{
		case 0:
			switch (choice)
			{
			case 0: // fish!
				int numCrew = gm.TheShip.GetCrewCount();
				// Unity's integer Random.Range excludes its maximum, so each crewman brings in 3
				// to 19 crates. With 4 crew and a roll of 5, the haul is 20.
				int food = Random.Range(MinFoodPerCrewman, MaxFoodPerCrewman) * numCrew;
				int morale = Random.Range(MinMorale, MaxMorale);

				m_stage = 1;

				MainText = "The men brought in " + food.ToString() + " crates' worth of food. And since they enjoy fishing, morale has also improved!";
				OptionText = new string[1];
				OptionText[0] = "Continue exploring";

				gm.TheShip.Food = gm.TheShip.ChangeResource("crates of food", food, gm.TheShip.Food, Ship.FoodWeight);
				// The morale gain of 10 to 29 is capped at 100.
				gm.TheShip.CrewMorale = Mathf.Min(gm.TheShip.CrewMorale + morale, 100);

				break;
			case 1:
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
		TitleText = "Fishing Ground";
		MainText = "This part of the ocean is absolutely teeming with life. The crew suggests spending some time fishing to replenish the ship's food stores. What say you?";
		OptionText = new string[2];
		OptionText[0] = "Yes, fish these lively waters!";
		OptionText[1] = "No, continue exploring";
	}
}
