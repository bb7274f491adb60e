/*
 * Resolves a storm in one decision. HandleChoice first deals random hull damage; if the ship still
 * floats, the chosen crew role rolls to come through, and failure sets ship condition to zero. The
 * next answer only closes the event.
 */
using UnityEngine;

public class Event_Storm : Event
{
	int m_state;

	public int EscapeChance = 10;
	public int EndureChance = 10;
	public int MinDamage = 5;
	public int MaxDamage = 50;

	public override void HandleChoice (int choice) {
		switch (m_state)
		{
		case 0:
			// Damage of 5 to 49 lands before the choice is read and is clamped at zero, so a ship
			// at 20 can be wrecked whatever the answer.
			gm.TheShip.ShipCondition = Mathf.Max(gm.TheShip.ShipCondition-Random.Range(MinDamage,MaxDamage), 0);
			if (gm.TheShip.ShipCondition <= 0) {
				MainText = "The storm has dashed your ship apart!";
				OptionText = new string[1];
				OptionText[0] = "Well, that's depressing";
				m_state = 1;
			} else {


				switch (choice)
				{
				case 0: // they'll hold on
					bool endured = false;
					// Makes one 10% roll per engineer. Three engineers come through with chance 1
					// - 0.9^3, about 27%, and a ship with none never does.
					for (int i = 0; i < gm.TheShip.Crew[1]; i++) {
						if (Random.Range(0, 100)<EndureChance) {
							endured = true;
							break;
						}
					}

					if (endured) {
						MainText = "You managed to ride out the storm safely, although the ship was damaged somewhat in the process.";
						OptionText = new string[1];
						OptionText[0] = "Well, that's depressing";
						m_state = 1;
					} else {
						// Failure sets condition straight to zero instead of dealing more random
						// damage.
						gm.TheShip.ShipCondition = 0;
						MainText = "The storm has dashed your ship apart!";
						OptionText = new string[1];
						OptionText[0] = "Well, that's depressing";
						m_state = 1;
					}
					break;
				case 1: // try to outrun
					bool escaped = false;
					// Steering clear uses the same 10% odds, rolled once per deckhand.
					for (int i = 0; i < gm.TheShip.Crew[0]; i++) {
						if (Random.Range(0, 100)<EscapeChance) {
							escaped = true;
							break;
						}
					}
					
					if (escaped) {
						MainText = "You managed to escape the storm, although the ship was damaged somewhat in the process.";
						OptionText = new string[1];
						OptionText[0] = "Well, that's depressing";
						m_state = 1;
					} else {
						gm.TheShip.ShipCondition = 0;
						MainText = "The storm has dashed your ship apart!";
						OptionText = new string[1];
						OptionText[0] = "Well, that's depressing";
						m_state = 1;
					}
					break;
				}
			
			
			}
			break;
		case 1:
			EndEvent();
			break;
		}
	}


	public override void SetupEvent () {
		TitleText = "Tropical Storm";
		MainText = "You've been caught in a tropical storm! We can have the engineers secure the ship and try to ride it out, or we can have the deckhands try to steer us away.";
		OptionText = new string[2];
		OptionText[0] = "Batten down the hatches and ride it out";
		OptionText[1] = "Try to get clear of it";
	}
}
