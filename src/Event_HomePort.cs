/*
 * Asks whether to retire at the home port. A yes sets the game-over state, and either answer
 * closes the event and resets the tile under the ship.
 */
using UnityEngine;

public class Event_HomePort : Event
{
	public override void HandleChoice (int choice) {
		switch (choice)
		{
		case 0:
			gm.SetState(GameState.GameOver);
			break;
		case 1:
			break;
		}
		
		EndEvent();

		// The tile is looked up from the ship's world position after the event has been closed.
		Tile currentTile = gm.FindTileAtPosition(gm.TheShip.transform.position);

		currentTile.Reset();		
	}


	public override void SetupEvent () {
		TitleText = "Home Port";
		MainText = "Do you wish to retire from your journey?";
		OptionText = new string[2];
		OptionText[0] = "Yes, retire and tally my earnings";
		OptionText[1] = "No, continue exploring";
	}	
}
