/*
 * Drives the pirate encounter through eleven stage constants. HandleChoice routes each answer by
 * m_stage to a helper method, and each helper rolls dice against a crew count, then writes the
 * next stage, main text and options. m_hasInitiative and m_crippledEnemy carry state between steps
 * and decide which percent chance later rolls use. Routing the enemy ends the event, plunder adds
 * random loot, and a lost boarding fight or a sunk ship ends the game. Option indexes must match
 * the order in which each helper fills OptionText, because HandleChoice reads them by position.
 */
using UnityEngine;

public class Event_PirateAttack : Event
{
	const int STAGE_START = 0;
	const int STAGE_EVADE_FAILED = 1;
	const int STAGE_EVADE_FAILED_NO_CANNONS = 2;
	/// <summary>
	/// This stage also follows a successful escape; its next answer simply ends the event.
	/// </summary>
	const int STAGE_ROUTED_ENEMY = 3; // leave event
	const int STAGE_DEFENSIVE_CANNONS_FAILED = 4;
	const int STAGE_DEFEAT = 5;
	const int STAGE_ATTACKING = 6;
	const int STAGE_ATTACKING_NO_CANNONS = 7;
	const int STAGE_CRIPPLED_ENEMY = 8;
	const int STAGE_ABANDON_SHIP = 9;
	const int STAGE_PLUNDER = 10;

	int m_stage;
	/// <summary>
	/// Starts true and is cleared when evading, intercepting or a defensive volley fails. While it
	/// is false, defensive volleys and repelling boarders use the lower Desperate chances.
	/// </summary>
	bool m_hasInitiative = true;
	/// <summary>
	/// Set only by a successful offensive volley. It raises the boarding chance per roll from 50 to
	/// 75.
	/// </summary>
	bool m_crippledEnemy = false;

	/// <summary>
	/// Every chance here is a percent tested against Random.Range(0, 100), which returns 0 to 99.
	/// </summary>
	public int EscapeChance = 25;
	public int DefensiveAttackChance = 50;
	public int DesperateAttackChance = 25;
	public int DefensiveBoardChance = 35;
	public int DesperateBoardChance = 15;
	public int OffensiveMoveChance = 50;
	public int OffensiveAttackChance = 50;
	public int OffensiveBoardChance = 50;
	public int CrippledBoardChance = 75;

	/// <summary>
	/// Like every Min/Max pair here, damage is drawn with an exclusive maximum, so it runs from 10
	/// to 49.
	/// </summary>
	public int MinShipDamage = 10;
	public int MaxShipDamage = 50;

	public int MinFood = 0;
	public int MaxFood = 50;

	public int MinRum = 0;
	public int MaxRum = 70;


	public int MinGold = 0;
	public int MaxGold = 20;

	public int MinOpium = 0;
	public int MaxOpium = 10;

	public override void HandleChoice (int choice) {


		// Attempt to evade can succeed, or, if we have cannons, fail to engage
		// Prepare for battle option engages
		// Ambush option can succeed, engage, or fail to engage

		// Fire at should strike or not. If it strikes, enemy routed. If not, engage

		// Ready for battle should engage, and prepare to be boarded (attack or leave)

		// Ambush should succeed and engage, or fail to engage

		// Attack options engage (prepare to be boarded or cannon or leave) or disengage (enemy arrives)
		// Boarding options get to plunder, or lose

		// Prepare to be boarded options: boarding party defeated or not


		int t;

		switch (m_stage) {
		case STAGE_START:
			switch (choice)
			{
			case 0: // attempt to evade
				AttemptToOutrun();
				break;
			case 1: // prepare for battle
				AwaitTheirArrival();
				break;
			case 2: // set sail for battle
				SetInterceptCourse();
				break;
			}
			break;
		case STAGE_EVADE_FAILED: // the enemy has a faster and more maneuverable ship
			switch (choice)
			{
			case 0:
				FireDefensiveCannons();
				break;
			case 1:
				PrepareToBeBoarded();
				break;
			}
			break;
		// Only one option exists here, so any choice leads to repelling boarders.
		case STAGE_EVADE_FAILED_NO_CANNONS:
			PrepareToBeBoarded();

			break;
		case STAGE_ROUTED_ENEMY:
			EndEvent();
			break;
		case STAGE_DEFENSIVE_CANNONS_FAILED:
			PrepareToBeBoarded();
			break;
		case STAGE_DEFEAT:
			// End of the game for our heroes!
			EndEvent();
			// One slot per crew role, five in all.
			for (t=0;t<5;t++) {
				gm.TheShip.Crew[t] = 0;
			}
			gm.TheShip.CrewUsed = 0;

			gm.SetState(GameState.GameOver);
			break;
		case STAGE_ATTACKING: // enemy initiative: offensive with cannons
			switch (choice)
			{
			case 0:
				FireOffensiveCannons();
				break;
			case 1:
				BoardPirateShip();
				break;
			// Disengaging reuses the opening escape attempt. If it fails, the stage drops to
			// STAGE_EVADE_FAILED and the initiative is lost.
			case 2:
				AttemptToOutrun();
				break;
			}
			break;
		case STAGE_ATTACKING_NO_CANNONS: // enemy initiative: offensive
			switch (choice)
			{
			case 0:
				BoardPirateShip();
				break;
			case 1:
				AttemptToOutrun();
				break;
			}
			break;
		case STAGE_CRIPPLED_ENEMY:
			switch (choice)
			{
			case 0:
				BoardPirateShip();
				break;
			// Leaving a crippled ship ends the event with no loot.
			case 1:
				EndEvent();
				break;
			}
			break;
		// Reached only when a lost offensive volley brings ship condition to zero.
		case STAGE_ABANDON_SHIP:
			EndEvent();
			gm.SetState(GameState.GameOver);
			break;
		// Each haul is drawn separately with an exclusive maximum: food is 0 to 49, rum 0 to 69,
		// gold 0 to 19 and opium 0 to 9. A draw of zero is still passed to ChangeResource.
		case STAGE_PLUNDER:
			// So what do we take
			gm.TheShip.Food = gm.TheShip.ChangeResource("crates of food", 
			                                            Random.Range(MinFood, MaxFood), 
			                                            gm.TheShip.Food, Ship.FoodWeight);
			gm.TheShip.Rum = gm.TheShip.ChangeResource("barrels of rum", 
                                                        Random.Range(MinRum, MaxRum), 
                                                        gm.TheShip.Rum, Ship.RumWeight);

			gm.TheShip.Gold = gm.TheShip.ChangeResource("chests of gold", 
                                                        Random.Range(MinGold, MaxGold), 
                                                        gm.TheShip.Gold, Ship.GoldWeight);
			gm.TheShip.Opium = gm.TheShip.ChangeResource("sacks of opium",
                                                         Random.Range(MinOpium, MaxOpium), 
                                                         gm.TheShip.Opium, Ship.OpiumWeight);

			EndEvent();
			break;
		}
	}


	public override void SetupEvent () {
		TitleText = "Pirates!";
		MainText = "The crew has spotted a pirate ship, and it's closing in fast! What should we do?";
		OptionText = new string[3];
		OptionText[0] = "Try to outrun it and avoid a confrontation";
		OptionText[1] = "Ready weapons and await their arrival";
		OptionText[2] = "Set course to intercept: catch them off guard!";
	}

	/// <summary>
	/// Shared by the opening choice and the disengage options. It makes one 25% roll per deckhand,
	/// so 3 deckhands escape with chance 1 - 0.75^3, about 58%, and a ship with none never escapes.
	/// A failure always costs the initiative, and cannon fire is offered only if there is both a
	/// cannon and gunpowder.
	/// </summary>
	void AttemptToOutrun () {
		bool escaped = false;
		for (int i = 0; i < gm.TheShip.Crew[0]; i++) {
			if (Random.Range(0, 100)<EscapeChance) {
				escaped = true;
				break;
			}
		}

		if (escaped) {
			MainText = "You successfully evade the pirate ship.";
			OptionText = new string[1];
			OptionText[0] = "Phew! That was a close one!";	
			m_stage = STAGE_ROUTED_ENEMY;
		} else {
			if (gm.TheShip.Cannons > 0 && gm.TheShip.Gunpowder > 0) {
				m_hasInitiative = false;
				m_stage = STAGE_EVADE_FAILED;
				MainText = "Their ship is faster and more maneuverable than ours. They've caught up to us, and now we've lost the initiative! What do we do now?";
				OptionText = new string[2];
				OptionText[0] = "Hit them with our cannons!";
				OptionText[1] = "Stand firm and prepare to be boarded";
			} else {
				m_hasInitiative = false;
				m_stage = STAGE_EVADE_FAILED_NO_CANNONS;
				MainText = "Their ship is faster and more maneuverable than ours. They've caught up to us, and now we've lost the initiative! What do we do now?";
				OptionText = new string[1];
				OptionText[0] = "Stand firm and prepare to be boarded";
			}
		}
	}

	void FireDefensiveCannons () {
		// Shots are the smaller of cannons and gunpowder. That many barrels are spent up front,
		// whatever the outcome.
		int numFired = Mathf.Min(gm.TheShip.Cannons, gm.TheShip.Gunpowder);
		gm.TheShip.Gunpowder = gm.TheShip.ChangeResource("barrels of gunpowder", -numFired, gm.TheShip.Gunpowder, Ship.GunpowderWeight);

		bool victory = false;
		// Rolls are shots times engineers (Crew[1]), so with no engineers there are no rolls and
		// the volley misses. Each roll uses 25% once the initiative is lost, otherwise 50%. For
		// example, 2 shots and 1 engineer after a failed escape give 1 - 0.75^2, about 44%.
		for (int i = 0; i < numFired * gm.TheShip.Crew[1]; i++) {
			if (Random.Range(0, 100)<(!m_hasInitiative ? DesperateAttackChance : DefensiveAttackChance)) {
				victory = true;
				break;
			}
		}
		if (victory) {
			m_stage = STAGE_ROUTED_ENEMY;
			MainText = "Our volley connects! They're running scared!";
			OptionText = new string[1];
			OptionText[0] = "Good, we'll live to fight another day";
		} else {
			// Clearing the initiative here means the boarding fight that follows uses the 15%
			// chance per roll.
			m_hasInitiative = false;
			m_stage = STAGE_DEFENSIVE_CANNONS_FAILED;
			MainText = "They seem to be unfazed by our attack. They've pulled up alongside us and are preparing to board!";
			OptionText = new string[1];
			OptionText[0] = "Stand firm and prepare to be boarded";
		}

	}

	/// <summary>
	/// Waiting makes no roll and keeps the initiative, so the following volley or boarding defense
	/// uses the higher Defensive chances.
	/// </summary>
	void AwaitTheirArrival () {
		if (gm.TheShip.Cannons > 0 && gm.TheShip.Gunpowder > 0) {
			m_stage = STAGE_EVADE_FAILED;
			MainText = "They've caught up to us and are moving into boarding position. Your orders?";
			OptionText = new string[2];
			OptionText[0] = "Hit them with our cannons!";
			OptionText[1] = "Stand firm and prepare to be boarded";
		} else {
			m_stage = STAGE_EVADE_FAILED_NO_CANNONS;
			MainText = "They've caught up to us and are moving into boarding position. Your orders?";
			OptionText = new string[1];
			OptionText[0] = "Stand firm and prepare to be boarded";
		}



	}

	void PrepareToBeBoarded () {
		// Rolls are soldiers plus one, so even a ship with no soldiers gets one chance. With 2
		// soldiers and no initiative, 3 rolls at 15% give about 39% to repel; with the initiative,
		// 3 rolls at 35% give about 73%.
		int numSoldiers = gm.TheShip.Crew[2] + 1; // each shipmate gets a +1
		bool victory = false;
		for (int i = 0; i < numSoldiers; i++) {
			if (Random.Range(0, 100)<(!m_hasInitiative ? DesperateBoardChance : DefensiveBoardChance)) {
				victory = true;
				break;
			}
		}
		if (victory) {
			m_stage = STAGE_ROUTED_ENEMY;
			MainText = "Our crew has defeated the pirate boarding party. The pirate ship is retreating!";
			OptionText = new string[1];
			OptionText[0] = "Good, we'll live to fight another day";
		} else {
			// Losing here leads to STAGE_DEFEAT, whose next answer zeroes the crew and ends the
			// game.
			m_stage = STAGE_DEFEAT;
			MainText = "The pirates have taken over our ship and murdered the crew.";
			OptionText = new string[1];
			OptionText[0] = "Well, that's depressing";
		}
	}

	void SetInterceptCourse () {
		bool gainInitiative = false;
		// One 50% roll per deckhand decides who gains the initiative; with no deckhands the
		// pirates always do.
		for (int i = 0; i < gm.TheShip.Crew[0]; i++) {
			if (Random.Range(0, 100)<OffensiveMoveChance) {
				gainInitiative = true;
				break;
			}
		}
		
		if (gainInitiative) {
			if (gm.TheShip.Cannons > 0 && gm.TheShip.Gunpowder > 0) {
				m_stage = STAGE_ATTACKING;
				MainText = "Looks like we surprised them! We've got the pirate ship cornered. What now?";
				OptionText = new string[3];
				OptionText[0] = "Hit them with our cannons!";
				OptionText[1] = "Prepare to board";
				OptionText[2] = "Attempt to disengage";
			} else {
				m_stage = STAGE_ATTACKING_NO_CANNONS;
				MainText = "Looks like we surprised them! We've got the pirate ship cornered. What now?";
				OptionText = new string[2];
				OptionText[0] = "Prepare to board";
				OptionText[1] = "Attempt to disengage";
			}
		} else {
			if (gm.TheShip.Cannons > 0 && gm.TheShip.Gunpowder > 0) {
				// Failing to intercept costs the initiative, so later defensive rolls use the
				// Desperate chances.
				m_hasInitiative = false;
				m_stage = STAGE_EVADE_FAILED;
				MainText = "The pirates managed to outmaneuver us and are pulling up broadside. We've lost the initiative! What now?";
				OptionText = new string[2];
				OptionText[0] = "Hit them with our cannons!";
				OptionText[1] = "Stand firm and prepare to be boarded";
			} else {
				m_hasInitiative = false;
				m_stage = STAGE_EVADE_FAILED_NO_CANNONS;
				MainText = "The pirates managed to outmaneuver us and are pulling up broadside. We've lost the initiative! What now?";
				OptionText = new string[1];
				OptionText[0] = "Stand firm and prepare to be boarded";
			}
		}
	}

	void FireOffensiveCannons () {
		// Gunpowder is spent before rolling, which can leave none for the supply check after a
		// miss.
		int numFired = Mathf.Min(gm.TheShip.Cannons, gm.TheShip.Gunpowder);
		gm.TheShip.Gunpowder = gm.TheShip.ChangeResource("barrels of gunpowder", -numFired, gm.TheShip.Gunpowder, Ship.GunpowderWeight);
		
		bool victory = false;
		// Rolls are shots times engineers, at 50% each. A hit cripples the enemy instead of ending
		// the fight.
		for (int i = 0; i < numFired * gm.TheShip.Crew[1]; i++) {
			if (Random.Range(0, 100)<OffensiveAttackChance) {
				victory = true;
				break;
			}
		}
		if (victory) {
			m_crippledEnemy = true;
			m_stage = STAGE_CRIPPLED_ENEMY;
			MainText = "Our cannons have crippled the pirate ship. It's dead in the water!";
			OptionText = new string[2];
			OptionText[0] = "Prepare to board";
			OptionText[1] = "Leave them: they're no threat to us";
		} else {
			// damage the ship
			gm.TheShip.ShipCondition = Mathf.Max(gm.TheShip.ShipCondition - Random.Range(MinShipDamage, MaxShipDamage), 0);

			// A miss costs 10 to 49 condition, clamped at zero. At condition 30, a draw of 35
			// leaves 0 and the crew must abandon ship.
			if (gm.TheShip.ShipCondition <= 0) {
				m_stage = STAGE_ABANDON_SHIP;
				MainText = "Our volley doesn't seem to have fazed them. They've fired back a countervolley and critically wounded our ship. We're sunk!";
				OptionText = new string[1];
				OptionText[0] = "Abandon ship!";
			} else {

				// Supplies are checked again because this volley may have used the last gunpowder,
				// in which case the cannon option is dropped.
				if (gm.TheShip.Cannons > 0 && gm.TheShip.Gunpowder > 0) {
					m_stage = STAGE_ATTACKING;
					MainText = "Our volley doesn't seem to have fazed them. They've fired back a countervolley and damaged our ship! What should we do now?";
					OptionText = new string[3];
					OptionText[0] = "Hit them again!";
					OptionText[1] = "Prepare to board";
					OptionText[2] = "Attempt to disengage";
				} else {
					m_stage = STAGE_ATTACKING_NO_CANNONS;
					MainText = "Our volley doesn't seem to have fazed them. They've fired back a countervolley and damaged our ship! What should we do now?";
					OptionText = new string[2];
					OptionText[0] = "Prepare to board";
					OptionText[1] = "Attempt to disengage";		
				}
			}
		}
	}

	void BoardPirateShip () {
		bool victory = false;
		// Makes one roll per soldier (Crew[2]), at 75% against a crippled ship or 50% otherwise.
		// With no soldiers, the boarding always fails.
		for (int i = 0; i < gm.TheShip.Crew[2]; i++) {
			if (Random.Range(0, 100)<(m_crippledEnemy ? CrippledBoardChance : OffensiveBoardChance)) {
				victory = true;
				break;
			}
		}
		if (victory) {
			// Random.Range excludes its maximum, so losses run from 0 to soldiers minus one and at
			// least one soldier survives a win. With 4 soldiers, up to 3 die.
			int numKilled = Random.Range(0, gm.TheShip.Crew[2]);
			gm.TheShip.Crew[2] = Mathf.Max(gm.TheShip.Crew[2]-numKilled, 0);
			// CrewUsed is reduced by the same count so it stays in step with the role counts.
			gm.TheShip.CrewUsed -= numKilled;
			m_stage = STAGE_PLUNDER;
			MainText = "We've taken control of the pirate ship! We lost " + numKilled.ToString() + " men in the fight, and now the pirates' bounty is ours!";
			OptionText = new string[1];
			OptionText[0] = "Plunder their bounty!";
		} else {
			// A failed boarding loses every soldier and jumps to the no-cannon boarding defense.
			// With zero soldiers that defense gets its single roll, at the chance set by the
			// current initiative.
			gm.TheShip.CrewUsed -= gm.TheShip.Crew[2];
			gm.TheShip.Crew[2] = 0;
			m_stage = STAGE_EVADE_FAILED_NO_CANNONS;
			MainText = "Our attempt to board the pirate ship has ended in disaster: all of our soldiers have been killed, and they're sending their own boarding party back over!";
			OptionText = new string[1];
			OptionText[0] = "Stand firm and prepare to be boarded";
		}
	}
}
