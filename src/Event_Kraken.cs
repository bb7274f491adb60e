/*
 * Plays the Kraken encounter as a small state machine. m_stage decides how HandleChoice reads each
 * answer. AttemptToOutrun and FireAttack roll dice against crew counts and then set the next
 * stage, text and options. An escape or a hit adds a legend and ends the event. A miss with no way
 * left to fight leads to the stage that wipes out the crew.
 */
using UnityEngine;

public class Event_Kraken : Event
{
	const int STAGE_START = 0;
	const int STAGE_ESCAPE_FAILED = 1;
	const int STAGE_DEFENSE_FAILED = 2;
	const int STAGE_VICTORY = 3;
	const int STAGE_FAILURE = 4;

	int m_stage;

	/// <summary>
	/// These are percent chances per roll. Random.Range(0, 100) gives 0 to 99, so a value of 10
	/// means each roll succeeds one time in ten.
	/// </summary>
	public int EscapeChance = 10;
	public int InitialAttackChance = 20;

	public override void HandleChoice (int choice) {
		switch (m_stage)
		{
		case STAGE_START:
			switch (choice)
			{
			case 0:
				AttemptToOutrun();
				break;
			case 1:
				FireAttack();
				break;
			}
			break;
		case STAGE_ESCAPE_FAILED: // attempt to outrun failed
			FireAttack();
			break;
		case STAGE_DEFENSE_FAILED: // all options have failed.
			// end of the game for our heroes!
			for (int i = 0; i < 5; i++) {
				gm.TheShip.Crew[i] = 0;
			}
			gm.TheShip.CrewUsed = 0;
			m_stage = STAGE_FAILURE;
			MainText = "The Kraken makes a tasty meal out of your ship and crew.";
			OptionText = new string[1];
			OptionText[0] = "Well, that's depressing";
			break;
		case STAGE_VICTORY: // victory!
			gm.TheShip.LegendsFound++;
			gm.UIMessage("You have discovered a new legend: the Kraken.");
			EndEvent();
			break;
		case STAGE_FAILURE: // continuing from failure
			EndEvent();
			break;
		}
	}


	public override void SetupEvent () {
		TitleText = "The Kraken!";
		MainText = "The legendary Kraken emerges!";
		// Crew[1] is the engineer count, which FireAttack multiplies into its number of rolls, so
		// cannon fire is only offered with at least one engineer, one cannon and one barrel of
		// gunpowder.
		if (gm.TheShip.Cannons > 0 && gm.TheShip.Gunpowder > 0 && gm.TheShip.Crew[1] > 0) {
			OptionText = new string[2];
			OptionText[0] = "Try to outrun it";
			OptionText[1] = "Fire all cannons!";
		} else {
			OptionText = new string[1];
			OptionText[0] = "Try to outrun it";
		}
	}

	void AttemptToOutrun () {
		bool escaped = false;

		// Makes one 10% roll per deckhand and stops at the first success. With 5 deckhands the
		// escape chance is 1 - 0.9^5, about 41%; with none it is zero.
		for (int i = 0; i < gm.TheShip.Crew[0]; i++) {
			if (Random.Range(0, 100)<EscapeChance) {
				escaped = true;
				break;
			}
		}
		if (escaped) {
			gm.UIMessage("You narrowly escape from the Kraken.");
			gm.TheShip.LegendsFound++;
			gm.UIMessage("You have discovered a new legend: the Kraken.");
			EndEvent();
		} else {
			// Only cannons and gunpowder are tested here. With no engineers, FireAttack makes zero
			// rolls and the attack cannot succeed.
			if (gm.TheShip.Cannons > 0 && gm.TheShip.Gunpowder > 0) {
				m_stage = STAGE_ESCAPE_FAILED;
				MainText = "It's too fast, we can't get away!";
				OptionText = new string[1];
				OptionText[0] = "Fire all cannons!";
			} else {
				m_stage = STAGE_DEFENSE_FAILED;
				MainText = "It's too fast! We can't get away, and we don't have any cannons to fight back with! Oh my god we're DOOMED!";
				OptionText = new string[1];
				OptionText[0] = "Accept the inevitable";
			}
		}
	}

	void FireAttack () {
		// Shots are limited by whichever of cannons or gunpowder runs out first. That many barrels
		// are spent before any roll.
		int numFired = Mathf.Min(gm.TheShip.Cannons, gm.TheShip.Gunpowder);
		gm.TheShip.Gunpowder = gm.TheShip.ChangeResource("barrels of gunpowder", -numFired, gm.TheShip.Gunpowder, Ship.GunpowderWeight);

		bool victory = false;
		// The number of rolls is shots times engineers. For example, 2 shots and 2 engineers give
		// 4 rolls at 20%, a 1 - 0.8^4 chance of about 59%.
		for (int i = 0; i < numFired * gm.TheShip.Crew[1]; i++) {
			if (Random.Range(0, 100)<InitialAttackChance) {
				victory = true;
				break;
			}
		}
		if (victory) {
			m_stage = STAGE_VICTORY;
			MainText = "Our volley connects! The Kraken is retreating!";
			OptionText = new string[1];
			OptionText[0] = "That was a close one!";
		} else {
			m_stage = STAGE_DEFENSE_FAILED;
			MainText = "The Kraken seems unfazed by our attack! Oh my god we're DOOMED!";
			OptionText = new string[1];
			OptionText[0] = "Accept the inevitable";
		}
	}
}
