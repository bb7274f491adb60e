using UnityEngine;

public struct UIMessage {
	public string message;
	public float birthTime;
	public Color color;
};

/// <summary>
/// Tile types; HomePort is where the retirement event is offered.
/// </summary>
public enum TileRole {
	OpenSea,
	SmallIsland,
	MediumIsland,
	LargeIsland,
	Unexplored,
	HomePort,
};

/// <summary>
/// Order matters: events index Ship.Crew by these values, with 0 deckhands, 1 engineers and 2
/// soldiers.
/// </summary>
public enum CrewRole {
	Deckhand, // for sailing and sundry manual labors
	Engineer, // for repair and maintenance
	Soldier, // for fighting
	Doctor, // for keeping us healthy
	Priest // reduces morale loss
};

public enum GameState {
	Title,
	About,
	GameIntro,
	Outfitter,
	InGame,
	GameOver
};
