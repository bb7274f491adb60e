/*
 * Runs the whole game as a small state machine over GameState. Unity's OnGUI redraws the screen
 * for the current state on every GUI pass, and its buttons move between states through SetState,
 * which runs the old state's exit hook and then the new state's entry hook. One Ship instance is
 * shared by every screen: entering the outfitter replaces it with a fresh copy of the prefab, and
 * the outfitter screen edits its cargo, crew and debt. The in-game sidebar reads it, and entering
 * game over totals its discoveries for the after-action report. Starting play builds a tile grid
 * around a random home port and places the storm. Leaving game over destroys all tiles and hides
 * the ship and storm; the public FindTileAtPosition, RevealTile and UIMessage serve lookups,
 * reveals and the message log during play.
 */
using UnityEngine;
using System.Collections;

public class GM : MonoBehaviour
{
    // Inspector variables
    public GUISkin GuiSkin;
    /// <summary>
    /// Replaced on each entry to the Outfitter state by a new instance of ShipPrefab; every screen
    /// reads and writes this one instance.
    /// </summary>
    public Ship TheShip;
    public Ship ShipPrefab;
    /// <summary>
    /// Scene object reused across games: it is positioned and shown when play starts and
    /// deactivated when the game-over state is left.
    /// </summary>
    public Storm Storm;
    public Texture TitleTexture;
    public Texture ShellBackground;
    public Texture AARSuccessTexture, AARFailureTexture;
    /// <summary>
    /// Needs at least ten entries. Index 0 is spawned around the home port and for the open-sea
    /// band of RevealTile; indices 1–3, 4–6 and 7–9 are drawn for the small, medium and large
    /// weight bands.
    /// </summary>
    public Tile[] TilePrefabs;
    /// <summary>
    /// Placeholder put at z -0.5 on every cell outside the home port's 3x3 block; RevealTile swaps
    /// it for a rolled tile at z 0.
    /// </summary>
    public Tile UnexploredTile;
    public Tile HomePortTile;

    // State machine
    protected GameState m_state;
	
    // Member variables
	public int MapWidth = 8;
	/// <summary>
	/// Grid size in tiles, one world unit per tile, so cells run from (0,0) to (MapWidth-1,
	/// MapHeight-1).
	/// </summary>
	public int MapHeight = 8;
    /// <summary>
    /// Width of the right-hand sidebar; the game-over report is centered in the screen width left
    /// of it.
    /// </summary>
    public int UIWidth = 128;
    public int UIMargin = 16;
    public int UILineHeight = 20;
    public int UILineSpacing = 4;
    public Color UIHeadingColor = Color.white;
    public Color UILineColor = Color.gray;
	
	/// <summary>
	/// Holds boxed UIMessage values, oldest first; UIMessage trims it before appending, and
	/// DoInGameUI draws it newest first.
	/// </summary>
	public ArrayList UIMessages = new ArrayList();
    public int UIMaxMessages = 4;
	public int UIMessagesHeight = 96;
    public int UIMessagesMargin = 8;
    /// <summary>
    /// Seconds over which a message fades to invisible; a fully faded message stays in the list
    /// until trimming removes it.
    /// </summary>
    public float UIMessagesLifetime = 5.0f;
	
    /// <summary>
    /// Layout of the after-action report: a splash image, a text header below it, then itemized
    /// lines stepping by line height plus spacing.
    /// </summary>
    public int AARWidth = 640;
    public int AARHeight = 448;
    public int AARSplashWidth = 512;
    public int AARSplashHeight = 128;
    public int AARSplashMargin = 32;
    public int AARTextHeight = 128;
    public int AARLineHeight = 20;
    public int AARLineSpacing = 4;
	
	/// <summary>
	/// Relative weights rather than percentages: RevealTile rolls below their sum, so they need not
	/// add up to 100.
	/// </summary>
	public int ProbabilityOpenSea = 50;
	public int ProbabilitySmallIsland = 25;
	public int ProbabilityMediumIsland = 15;
	public int ProbabilityLargeIsland = 10;

    // State machine access
    public GameState GetState()
    {
        return m_state;
    }

    /// <summary>
    /// The old state's exit hook runs first, then the new state's entry hook, and only then is
    /// m_state stored. During EnterState, GetState still returns the old state. Passing the current
    /// state reruns both hooks; for Outfitter, that replaces the ship again.
    /// </summary>
    public void SetState(GameState newState)
    {
        ExitState(m_state);
        EnterState(newState);
        m_state = newState;
    }

    // MonoBehaviour interface
    void OnGUI()
    {
		// Unity can call OnGUI several times per frame for layout and input events, so each screen
		// is rebuilt from state on every call instead of being kept.
		GUI.skin = GuiSkin;
		
        // InGame draws only the sidebar over the world view. GameOver draws the shell background,
        // then the report, then the same sidebar on top.
        switch (m_state)
        {
            case GameState.Title:
				{
					Rect wholeScreen = new Rect(0, 0, Screen.width, Screen.height);
					GUI.DrawTexture(wholeScreen, ShellBackground);
					
					
					Rect titleRect = new Rect(0, 0, Screen.width, 512);
					GUI.DrawTexture(titleRect, TitleTexture);
					
					GUI.color = Color.gray;
					Rect buildNumber = new Rect(92, 740, 200, 20);
					GUI.Label(buildNumber, "Version 4.27.2010");
					GUI.color = Color.white;
					
					// Buttons stack by slot: y = top + slot*(height+spacing), which puts the four
					// buttons at 500, 548, 596 and 644.
					int left = 92, top = 500, width = 256, height = 32, spacing = 16;
					int slot = 0;
					
					Rect startButton = new Rect(left, top + slot * height + slot * spacing, width, height); slot++;
					// GUI.Button is true only on the pass that handles the click. The switch has
					// already picked this branch, so the rest of the title screen still draws once
					// before the new state shows.
					if(GUI.Button(startButton, "Start Game"))
						SetState(GameState.GameIntro);
					
					Rect infoButton = new Rect(left, top + slot * height + slot * spacing, width, height); slot++;
					if(GUI.Button(infoButton, "About"))
						SetState(GameState.About);
					
					Rect soundButton = new Rect(left, top + slot * height + slot * spacing, width, height); slot++;
					if(GUI.Button(soundButton, "Toggle Music"))
					{
						// Expects an AudioSource on the same GameObject. Any nonzero volume counts
						// as on and is set to 0; otherwise volume goes to 1.
						AudioSource music = gameObject.GetComponent<AudioSource>();
						music.volume = (music.volume > 0.0f) ? 0.0f : 1.0f;
					}
					
					Rect quitButton = new Rect(left, top + slot * height + slot * spacing, width, height); slot++;
					if(GUI.Button(quitButton, "Quit"))
						Application.Quit();
				} break;
            case GameState.About:
				{
					Rect wholeScreen = new Rect(0, 0, Screen.width, Screen.height);
					GUI.DrawTexture(wholeScreen, ShellBackground);
					
					DoAboutUI();
				} break;
            case GameState.GameIntro:
				{
					Rect wholeScreen = new Rect(0, 0, Screen.width, Screen.height);
					GUI.DrawTexture(wholeScreen, ShellBackground);
					
					DoIntroUI();
				} break;
            case GameState.Outfitter:
				{
					Rect wholeScreen = new Rect(0, 0, Screen.width, Screen.height);
					GUI.DrawTexture(wholeScreen, ShellBackground);
					
					DoOutfitterUI();
				} break;
            case GameState.InGame: 
				DoInGameUI();
				break;
            case GameState.GameOver:
				{
					Rect wholeScreen = new Rect(0, 0, Screen.width, Screen.height);
					GUI.DrawTexture(wholeScreen, ShellBackground);
					
					DoGameOverUI();
					
					DoInGameUI();
				} break;
        }
    }
	
	private void DoAboutUI()
	{
		int menuWidth = 640, menuHeight = 440;
		// Centers the box: on a 1024-wide screen, left = 512 - 320 = 192.
		int left = Screen.width / 2 - (menuWidth / 2);
		int top = Screen.height / 2 - (menuHeight / 2);
		
		int MARGIN = 16;
		
		int stockWidth = 256;
		int stockHeight = 32;
		
		Rect menuRect = new Rect(left, top, menuWidth, menuHeight);
		GUI.Box(menuRect, "");
		
		Rect aboutLabel = new Rect(left + MARGIN, top + MARGIN, menuWidth - MARGIN * 2, stockWidth);
		GUI.Label(aboutLabel, "" + 
           "CONQUISTADOR\n\n" +
           "Created by Sam Calloway for Ludum Dare 17\n" +
           "April 23-25 2010.\n\n" +
           "http://www.studio-site.example\n" +
           "twitter.com/studio_dev\n\n" +
           "This is my first Ludum Dare entry EVER! The theme was \"Islands\", and I've had an interest in cartography and the Age of Sail for a long time, so this seemed like a great opportunity to explore that idea.\n\n" +
           "As Ludum Dare is a 48-hour contest, this build is pretty rough. The art is placeholder and the writing is all over the place... but I like the idea, so I'll probably polish it up in the near future. Keep an eye on studio-site.example or twitter.com/studio_dev for updates!"
        );
		
		// Bottom-centered inside the box, one margin above its lower edge.
		Rect returnButton = new Rect(Screen.width / 2 - stockWidth / 2, top + menuHeight - (MARGIN + stockHeight), stockWidth, stockHeight);
		if(GUI.Button(returnButton, "Return to title"))
			SetState(GameState.Title);
	}
	
    private void DoGameOverUI()
    {
		// Every condition must hold at once. A tie such as discovery 500 against debt 500 fails
		// because the comparison is strict. DiscoveryValue is the total stored by EnterState on
		// entering GameOver, not a live sum.
		int crew = TheShip.GetCrewCount();
		bool game_success = (TheShip.DiscoveryValue > TheShip.Debt) && (TheShip.ShipCondition > 0) && !TheShip.CrewMutinied && (crew > 0) && !TheShip.AbandonedMission;
		
        // (Screen.width - UIWidth) / 2 is the midpoint of the area left of the sidebar. On a
        // 1024-wide screen with defaults, left = 448 - 320 = 128.
        int left = ((Screen.width - UIWidth) / 2) - (AARWidth / 2);
        int top = (Screen.height / 2) - (AARHeight / 2);
		
		int splashLeft = left + (AARWidth - AARSplashWidth) / 2;
		int splashTop = top + AARSplashMargin;
		
		int headerTop = splashTop + AARSplashHeight + AARSplashMargin;
		// Itemized lines start below the header block, one line spacing after it.
		int cursor = headerTop + AARTextHeight + AARLineSpacing;
		
        Rect menuRect = new Rect(left, top, AARWidth, AARHeight);
        GUI.Box(menuRect, "");
		Rect splashRect = new Rect(splashLeft, splashTop, AARSplashWidth, AARSplashHeight);
		GUI.DrawTexture(splashRect, (game_success) ? AARSuccessTexture : AARFailureTexture);
		if(game_success)
		{
			Rect resultHeader = new Rect(splashLeft, headerTop, AARSplashWidth, AARTextHeight);
        	GUI.Label(resultHeader, "You have returned safe from your journey and made a profit!");
		}
		else
		{
			// Failure causes are tested in this order. A ship that is both wrecked and mutinied
			// reports the wreck; "insufficient spoils" is shown only when no other cause applies.
			if(TheShip.ShipCondition <= 0)
			{
				Rect resultHeader = new Rect(splashLeft, headerTop, AARSplashWidth, AARTextHeight);
        		GUI.Label(resultHeader, "You have shipwrecked!");
			}
			else if(crew <= 0)
			{
				Rect resultHeader = new Rect(splashLeft, headerTop, AARSplashWidth, AARTextHeight);
        		GUI.Label(resultHeader, "Your entire crew has perished!");
			}
			else if(TheShip.CrewMutinied)
			{
				Rect resultHeader = new Rect(splashLeft, headerTop, AARSplashWidth, AARTextHeight);
        		GUI.Label(resultHeader, "Your crew has mutinied and thrown you overboard!");
			}
			else if(TheShip.AbandonedMission)
			{
				Rect resultHeader = new Rect(splashLeft, headerTop, AARSplashWidth, AARTextHeight);
        		GUI.Label(resultHeader, "You have abandoned your mission.");
			}
			else
			{
				Rect resultHeader = new Rect(splashLeft, headerTop, AARSplashWidth, AARTextHeight);
        		GUI.Label(resultHeader, "You have returned, but with insufficient spoils to repay your debt to the Crown.");
			}
		}
		
		GUI.color = UIHeadingColor;
        Rect discoveriesHeader = new Rect(splashLeft, cursor, AARSplashWidth, AARLineHeight);
        GUI.Label(discoveriesHeader, "Discoveries"); cursor += AARLineHeight + AARLineSpacing;
		GUI.color = UILineColor;
		
        Rect smallIslands = new Rect(splashLeft, cursor, AARSplashWidth, AARLineHeight);
        // Each line shows count, unit value and their product; runs of tabs pad the label so these
        // fall into rough columns.
        GUI.Label(smallIslands, "Small Islands\t\t\t\t\t\t\t\t\t\t\t" + TheShip.SmallIslandsFound +
			" (x" + Ship.ValueSmallIsland + ")\t\t\t= $" + (TheShip.SmallIslandsFound * Ship.ValueSmallIsland)); cursor += AARLineHeight + AARLineSpacing;
        Rect mediumIslands = new Rect(splashLeft, cursor, AARSplashWidth, AARLineHeight);
        GUI.Label(mediumIslands, "Medium Islands\t\t\t\t\t\t\t\t\t\t" + TheShip.MediumIslandsFound +
			" (x" + Ship.ValueMediumIsland + ")\t\t\t= $" + (TheShip.MediumIslandsFound * Ship.ValueMediumIsland)); cursor += AARLineHeight + AARLineSpacing;
        Rect largeIslands = new Rect(splashLeft, cursor, AARSplashWidth, AARLineHeight);
        GUI.Label(largeIslands, "Large Islands\t\t\t\t\t\t\t\t\t\t\t" + TheShip.LargeIslandsFound +
			" (x" + Ship.ValueLargeIsland + ")\t\t\t= $" + (TheShip.LargeIslandsFound * Ship.ValueLargeIsland)); cursor += AARLineHeight + AARLineSpacing;
        Rect culturalSites = new Rect(splashLeft, cursor, AARSplashWidth, AARLineHeight);
        GUI.Label(culturalSites, "Civilizations\t\t\t\t\t\t\t\t\t\t\t" + TheShip.CivsFound +
			" (x" + Ship.ValueCiv + ")\t\t\t= $" + (TheShip.CivsFound * Ship.ValueCiv)); cursor += AARLineHeight + AARLineSpacing;
        Rect legends = new Rect(splashLeft, cursor, AARSplashWidth, AARLineHeight);
        GUI.Label(legends, "Legends Proven\t\t\t\t\t\t\t\t\t\t" + TheShip.LegendsFound +
			" (x" + Ship.ValueLegend + ")\t\t\t= $" + (TheShip.LegendsFound * Ship.ValueLegend)); cursor += AARLineHeight + AARLineSpacing;
        Rect spices = new Rect(splashLeft, cursor, AARSplashWidth, AARLineHeight);
        // Held goods are priced with the same cost constants that EnterState adds into
        // DiscoveryValue, so the itemized products sum to the total shown below.
        GUI.Label(spices, "Spices Procured\t\t\t\t\t\t\t\t\t" + TheShip.Spices +
			" (x" + Ship.SpicesCost + ")\t\t\t\t= $" + (TheShip.Spices * Ship.SpicesCost)); cursor += AARLineHeight + AARLineSpacing;
        Rect opium = new Rect(splashLeft, cursor, AARSplashWidth, AARLineHeight);
        GUI.Label(opium, "Opium Acquired\t\t\t\t\t\t\t\t\t" + TheShip.Opium +
			" (x" + Ship.OpiumCost + ")\t\t\t= $" + (TheShip.Opium * Ship.OpiumCost)); cursor += AARLineHeight + AARLineSpacing;
        Rect gold = new Rect(splashLeft, cursor, AARSplashWidth, AARLineHeight);
        GUI.Label(gold, "Gold Plundered\t\t\t\t\t\t\t\t\t\t" + TheShip.Gold +
			" (x" + Ship.GoldCost + ")\t\t\t= $" + (TheShip.Gold * Ship.GoldCost)); cursor += AARLineHeight + AARLineSpacing;
        Rect artifacts = new Rect(splashLeft, cursor, AARSplashWidth, AARLineHeight);
        GUI.Label(artifacts, "Artifacts Uncovered\t\t\t\t\t\t\t\t" + TheShip.Artifacts +
			" (x" + Ship.ArtifactsCost + ")\t\t\t= $" + (TheShip.Artifacts * Ship.ArtifactsCost)); cursor += (AARLineHeight + AARLineSpacing) * 2;
        Rect discoverySum = new Rect(splashLeft, cursor, AARSplashWidth, AARLineHeight);
        GUI.Label(discoverySum, "Total Value of Discoveries\t\t\t\t\t\t\t\t\t\t\t\t= $" + TheShip.DiscoveryValue); cursor += AARLineHeight + AARLineSpacing;
        Rect debt = new Rect(splashLeft, cursor, AARSplashWidth, AARLineHeight);
        GUI.Label(debt, "Your Debt to the Crown\t\t\t\t\t\t\t\t\t\t\t\t\t= $" + TheShip.Debt); cursor += (AARLineHeight + AARLineSpacing) * 2;
		// Red for any result at or below zero, matching the strict test in game_success. For
		// example, 400 against a 450 debt shows red with $-50.
		GUI.color = (TheShip.DiscoveryValue <= TheShip.Debt) ? Color.red : Color.green;
        Rect result = new Rect(splashLeft, cursor, AARSplashWidth, AARLineHeight);
        GUI.Label(result, "FINAL RESULT\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t= $" + (TheShip.DiscoveryValue - TheShip.Debt));
		GUI.color = Color.white;
    }

    private void DoInGameUI()
    {
		// Full-height strip at the right screen edge. With defaults, content is inset 16 px and is
		// 96 px wide.
		int left = Screen.width - UIWidth;
        int leftContent = left + UIMargin;
        int contentWidth = UIWidth - UIMargin * 2;

        Rect uiRect = new Rect(left, 0, UIWidth, Screen.height);
        GUI.Box(uiRect, "");
		
        int top = UILineHeight;
        GUI.color = UIHeadingColor;
        Rect shipHealth = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(shipHealth, "Ship Condition\t\t\t" + TheShip.ShipCondition + "%"); top += UILineHeight + UILineSpacing;
        Rect cargo = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(cargo, "Total Cargo\t\t\t\t\t" + TheShip.CargoUsed + " / " + Ship.CargoCapacity + " lbs."); top += UILineHeight + UILineSpacing;
        GUI.color = UILineColor;

        Rect food = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(food, "Food\t\t\t\t\t\t\t\t" + TheShip.Food + " crates"); top += UILineHeight + UILineSpacing;
        Rect rum = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(rum, "Rum\t\t\t\t\t\t\t\t" + TheShip.Rum + " barrels"); top += UILineHeight + UILineSpacing;
        Rect medicine = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(medicine, "Medicine\t\t\t\t\t\t" + TheShip.Medicine + " cases"); top += UILineHeight + UILineSpacing;
        Rect cannons = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(cannons, "Cannons\t\t\t\t\t\t" + TheShip.Cannons); top += UILineHeight + UILineSpacing;
        Rect gunpowder = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(gunpowder, "Gunpowder\t\t\t\t\t" + TheShip.Gunpowder + " barrels"); top += UILineHeight + UILineSpacing;
        Rect spices = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(spices, "Spices\t\t\t\t\t\t\t" + TheShip.Spices + " sacks"); top += UILineHeight + UILineSpacing;
        Rect opium = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(opium, "Opium\t\t\t\t\t\t\t" + TheShip.Opium + " sacks"); top += UILineHeight + UILineSpacing;
        Rect gold = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(gold, "Gold\t\t\t\t\t\t\t\t" + TheShip.Gold + " chests"); top += UILineHeight + UILineSpacing;
        Rect artifacts = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(artifacts, "Artifacts\t\t\t\t\t\t" + TheShip.Artifacts); top += UILineHeight + UILineSpacing;
		
        // Extra advance leaves a blank row between the cargo and crew groups.
        top += UILineHeight + UILineSpacing;
        GUI.color = UIHeadingColor;
        Rect crew = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(crew, "Total Crew\t\t\t\t\t" + TheShip.CrewUsed + " members"); top += UILineHeight + UILineSpacing;
        Rect condition = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(condition, "Condition\t\t\t\t\t\t" + (TheShip.DiseaseName == "" ? "Healthy" : TheShip.DiseaseName)); top += UILineHeight + UILineSpacing;
        Rect morale = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(morale, "Morale\t\t\t\t\t\t\t" + TheShip.CrewMorale + "%"); top += UILineHeight + UILineSpacing;
        GUI.color = UILineColor;
		
        Rect deckhands = new Rect(leftContent, top, contentWidth, UILineHeight);
        // Crew slots 0 to 4 are deckhands, engineers, soldiers, doctors and priests, the same
        // order the outfitter writes them.
        GUI.Label(deckhands, "Deckhands\t\t\t\t\t" + TheShip.Crew[0]); top += UILineHeight + UILineSpacing;
        Rect engineers = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(engineers, "Engineers\t\t\t\t\t\t" + TheShip.Crew[1]); top += UILineHeight + UILineSpacing;
        Rect soldiers = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(soldiers, "Soldiers\t\t\t\t\t\t" + TheShip.Crew[2]); top += UILineHeight + UILineSpacing;
        Rect doctors = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(doctors, "Doctors\t\t\t\t\t\t\t" + TheShip.Crew[3]); top += UILineHeight + UILineSpacing;
        Rect priests = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(priests, "Priests\t\t\t\t\t\t\t" + TheShip.Crew[4]); top += UILineHeight + UILineSpacing;
		
        top += UILineHeight + UILineSpacing;
        GUI.color = UIHeadingColor;
        Rect discoveriesHeader = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(discoveriesHeader, "Discoveries"); top += UILineHeight + UILineSpacing;
        GUI.color = UILineColor;
        Rect smallIslands = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(smallIslands, "Small Islands\t\t\t\t" + TheShip.SmallIslandsFound); top += UILineHeight + UILineSpacing;
        Rect mediumIslands = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(mediumIslands, "Medium Islands\t\t\t" + TheShip.MediumIslandsFound); top += UILineHeight + UILineSpacing;
        Rect largeIslands = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(largeIslands, "Large Islands\t\t\t\t" + TheShip.LargeIslandsFound); top += UILineHeight + UILineSpacing;
        Rect culturalSites = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(culturalSites, "Civilizations\t\t\t\t" + TheShip.CivsFound); top += UILineHeight + UILineSpacing;
        Rect legends = new Rect(leftContent, top, contentWidth, UILineHeight);
        GUI.Label(legends, "Legends\t\t\t\t\t\t" + TheShip.LegendsFound); top += UILineHeight + UILineSpacing;
		
		// The message log is drawn only during play. On the game-over screen this method supplies
		// just the sidebar and the exit button.
		if(m_state == GameState.InGame)
		{
	        left = Screen.width - UIWidth;
	        // Messages start one margin below the top of the log box, which fills the bottom strip
	        // left of the sidebar.
	        top = Screen.height - UIMessagesHeight + UIMessagesMargin;
			
			GUI.color = Color.white;
			Rect messageRect = new Rect(0, Screen.height - UIMessagesHeight, left, UIMessagesHeight);
	        GUI.Box(messageRect, "");
			
			int m;
			// Walks from the end of the list, so the newest message is on top and older ones
			// follow below it.
			for(m = UIMessages.Count - 1; m >= 0; m--)
			{
				UIMessage message = (UIMessage)UIMessages[m];
				// Fraction of lifetime elapsed, clamped to 0..1. Alpha falls as 1 - t², slow at
				// first: with a 5 s lifetime, a 2.5 s old message has t = 0.5 and alpha 0.75, and
				// from 5 s on it is fully transparent.
				float deltaT = Mathf.Clamp((Time.time - message.birthTime) / UIMessagesLifetime, 0.0f, 1.0f);
				
				Color fade = new Color(message.color.r, message.color.g, message.color.b, 1.0f - (deltaT * deltaT));
				
				GUI.color = fade;
				Rect messageLine = new Rect(UIMessagesMargin, top, left - UIMessagesMargin * 2, UILineHeight);
				GUI.Label(messageLine, message.message); top += UILineHeight + UILineSpacing;
			}
		}
		
		GUI.color = Color.white;
		// Sits 64 px above the bottom of the sidebar.
		Rect exitButton = new Rect(leftContent, Screen.height - 64, contentWidth, 32);
		if(GUI.Button(exitButton, "Exit Game"))
		{
			// During play, the mission is marked abandoned before the state change so the report
			// shows that cause. From the game-over screen, the button returns to the title, and
			// that transition clears the map.
			if(m_state == GameState.InGame)
			{
				TheShip.AbandonedMission = true;
				SetState(GameState.GameOver);
			}
			else
			{
				SetState(GameState.Title);
			}
		}
    }
	
	private void DoIntroUI()
	{
		int menuWidth = 640, menuHeight = 280;
		// Same centering as the About box, with a shorter panel.
		int left = Screen.width / 2 - (menuWidth / 2);
		int top = Screen.height / 2 - (menuHeight / 2);
		
		int MARGIN = 16;
		
		int stockWidth = 256;
		int stockHeight = 32;
		
		Rect menuRect = new Rect(left, top, menuWidth, menuHeight);
		GUI.Box(menuRect, "");
		
		Rect aboutLabel = new Rect(left + MARGIN, top + MARGIN, menuWidth - MARGIN * 2, stockWidth);
		GUI.Label(aboutLabel, "" + 
           "Welcome to CONQUISTADOR!\n\n" +
           "You are an intrepid explorer in the Age of Sail, destined to discover new and valuable lands. The Crown " +
		   "has a keen interest in your expedition and has offered to cover 100% of your startup costs. You will, of " +
		   "course, be expected to pay the loan back in full upon your return.\n\n" +
		   "Will you discover untold riches, or succumb to the many dangers that hide in uncharted waters?"
        );
		
		Rect returnButton = new Rect(Screen.width / 2 - stockWidth / 2, top + menuHeight - (MARGIN + stockHeight), stockWidth, stockHeight);
		// Leads to the Outfitter, whose entry hook creates the fresh ship that the outfitter
		// screen edits.
		if(GUI.Button(returnButton, "Prepare for your expedition"))
			SetState(GameState.Outfitter);
	}
	
	/// <summary>
	/// Draws one crew row with minus and plus buttons and returns the new count, which the caller
	/// must store back. Debt and TheShip.CrewUsed are changed in place by costPerUnit and
	/// headcount. Every control carries the tooltip, so hovering anywhere on the row shows the
	/// description.
	/// </summary>
	private int DoOutfitterCrewElement(string label, string tooltip, int value, int costPerUnit, int x, int y, int w, int h, int m)
	{
		GUI.Label(new Rect(x, y, w, h), new GUIContent(label + value + " men", tooltip));
		
		GUI.color = UIHeadingColor;
		if(GUI.Button(new Rect(x + w + m, y, h, h), new GUIContent("-", tooltip)))
		{
			// Holding either Shift key makes the step 10 instead of 1.
			int amount = (!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift)) ? 1 : 10;
			// Clamped to the current count: removing 10 from 3 removes 3 and refunds 3 times the
			// unit cost. At zero the guard below leaves everything unchanged.
			amount = Mathf.Min(amount, value);
			
			if(value > 0)
			{
				value -= amount;
				TheShip.Debt -= costPerUnit * amount;
				TheShip.CrewUsed -= amount;
			}
		}
		// The plus button sits half a button height to the right of the minus button.
		if(GUI.Button(new Rect(x + w + m + h + h / 2, y, h, h), new GUIContent("+", tooltip)))
		{
			int amount = (!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift)) ? 1 : 10;
			// The step is clamped to the free berths. With a capacity of 10 and 5 used, a
			// shift-click adds 5.
			amount = Mathf.Min(amount, Ship.CrewCapacity - TheShip.CrewUsed);
			
			// Blocks additions once every berth is taken; below that limit the clamp above already
			// caps the step.
			if(TheShip.CrewUsed < Ship.CrewCapacity)
			{
				value += amount;
				TheShip.Debt += costPerUnit * amount;
				TheShip.CrewUsed += amount;
			}
		}
		GUI.color = UILineColor;
		
		return value;
	}
	
	/// <summary>
	/// Resource version of the crew row. Debt moves by costPerUnit and TheShip.CargoUsed by
	/// weightPerUnit per unit, and the returned value must be stored back by the caller.
	/// </summary>
	private int DoOutfitterResourceElement(string label, string quantifier, string tooltip, int value, int costPerUnit, int weightPerUnit, int x, int y, int w, int h, int m)
	{
		GUI.Label(new Rect(x, y, w, h), new GUIContent(label + value + " " + quantifier, tooltip));
		
		GUI.color = UIHeadingColor;
		if(GUI.Button(new Rect(x + w + m, y, h, h), new GUIContent("-", tooltip)))
		{
			int amount = (!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift)) ? 1 : 10;
			amount = Mathf.Min(amount, value);
			
			if(value > 0)
			{
				value -= amount;
				TheShip.Debt -= costPerUnit * amount;
				// Weight is freed in step with the refunded cost, so CargoUsed stays the sum of
				// unit weights held.
				TheShip.CargoUsed -= weightPerUnit * amount;
			}
		}
		if(GUI.Button(new Rect(x + w + m + h + h / 2, y, h, h), new GUIContent("+", tooltip)))
		{
			int amount = (!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift)) ? 1 : 10;
			// The step is limited to whole units that fit in the free weight. With 25 lbs free at
			// 10 lbs per unit, integer division allows 2, so a shift-click adds 2. If less than
			// one unit fits, amount is 0 and the click adds nothing even though the guard passes.
			amount = Mathf.Min(amount, (Ship.CargoCapacity - TheShip.CargoUsed) / weightPerUnit);
			
			if(TheShip.CargoUsed < Ship.CargoCapacity)
			{
				value += amount;
				TheShip.Debt += costPerUnit * amount;
				TheShip.CargoUsed += weightPerUnit * amount;
			}
		}
		GUI.color = UILineColor;
		
		return value;
	}
	
	private void DoOutfitterUI()
	{
		int COLUMN_SPACING = 128;
		
		int columnWidth = 256;
		int buttonHeight = 24;
		int margin = 10;
		int tooltipMargin = 10;
		// With defaults, the left column starts 64 + 256 + 20 + 24 + 12 = 376 px left of screen
		// center. The right column, set later, starts 64 px right of center.
		int left = Screen.width / 2 - (COLUMN_SPACING / 2 + columnWidth + tooltipMargin * 2 + buttonHeight + buttonHeight / 2);
		
		int top = 64;
		int previousTop = top;
		
		// Full-screen panel inset by tooltipMargin on every side.
		Rect outfitterBox = new Rect(tooltipMargin, tooltipMargin, Screen.width - tooltipMargin * 2, Screen.height - tooltipMargin * 2);
        GUI.Box(outfitterBox, "");
		
		// Width (center - left) * 2 spans symmetrically around screen center, 752 px with
		// defaults.
		Rect instructionLabel = new Rect(left, top, (Screen.width / 2 - left) * 2, buttonHeight * 3);
		GUI.Label(instructionLabel, "Prepare for your journey! The crown will advance you all necessary expenses, " +
		   "which will be deducted from your earnings when -- or if -- you return.");
		top += (buttonHeight + margin) * 2;
		
		Rect sums = new Rect(left, top, (Screen.width / 2 - left) * 2, buttonHeight);
		GUI.Label(sums, "Debt: $" + TheShip.Debt +
			"\t\t\t\tCargo " + TheShip.CargoUsed + " / " + Ship.CargoCapacity +
			"\t\t\t\tCrew " + TheShip.CrewUsed + " / " + Ship.CrewCapacity +
			"\t\t\t\t(Hold SHIFT to add/remove 10x)");
		top += (buttonHeight + margin) * 2;
		
		previousTop = top;
		GUI.color = UIHeadingColor;
		Rect outfitLabel = new Rect(left, top, columnWidth, buttonHeight);
		GUI.Label(outfitLabel, "Resources");
		top += buttonHeight + margin;
		GUI.color = UILineColor;
		
		// Each row returns its updated count, assigned back to the ship field; the helper has
		// already adjusted debt and cargo.
		TheShip.Food = DoOutfitterResourceElement("Food\t\t\t\t\t\t", "crates", Ship.FoodDescription, TheShip.Food, Ship.FoodCost, Ship.FoodWeight, left, top, columnWidth, buttonHeight, tooltipMargin);
		top += buttonHeight + margin;
		TheShip.Rum = DoOutfitterResourceElement("Rum\t\t\t\t\t\t", "barrels", Ship.RumDescription, TheShip.Rum, Ship.RumCost, Ship.RumWeight, left, top, columnWidth, buttonHeight, tooltipMargin);
		top += buttonHeight + margin;
		TheShip.Medicine = DoOutfitterResourceElement("Medicine\t\t\t\t", "cases", Ship.MedicineDescription, TheShip.Medicine, Ship.MedicineCost, Ship.MedicineWeight, left, top, columnWidth, buttonHeight, tooltipMargin);
		top += buttonHeight + margin;
		TheShip.Cannons = DoOutfitterResourceElement("Cannons\t\t\t\t", "", Ship.CannonsDescription, TheShip.Cannons, Ship.CannonsCost, Ship.CannonsWeight, left, top, columnWidth, buttonHeight, tooltipMargin);
		top += buttonHeight + margin;
		TheShip.Gunpowder = DoOutfitterResourceElement("Gunpowder\t\t\t", "barrels", Ship.GunpowderDescription, TheShip.Gunpowder, Ship.GunpowderCost, Ship.GunpowderWeight, left, top, columnWidth, buttonHeight, tooltipMargin);
		top += buttonHeight + margin;
		
		left = Screen.width / 2 + (COLUMN_SPACING / 2);
		// Resets to the row of the Resources heading so both column headings align.
		top = previousTop;
		
		GUI.color = UIHeadingColor;
		Rect crewLabel = new Rect(left, top, columnWidth, buttonHeight);
		GUI.Label(crewLabel, "Crew");
		top += buttonHeight + margin;
		GUI.color = UILineColor;
		
		TheShip.Crew[0] = DoOutfitterCrewElement("Deckhands\t\t\t\t", Ship.DeckhandsDescription, TheShip.Crew[0], Ship.DeckhandsCost, left, top, columnWidth, buttonHeight, tooltipMargin);
		top += buttonHeight + margin;
		TheShip.Crew[1] = DoOutfitterCrewElement("Engineers\t\t\t\t\t", Ship.EngineersDescription, TheShip.Crew[1], Ship.EngineersCost, left, top, columnWidth, buttonHeight, tooltipMargin);
		top += buttonHeight + margin;
		TheShip.Crew[2] = DoOutfitterCrewElement("Soldiers\t\t\t\t\t", Ship.SoldiersDescription, TheShip.Crew[2], Ship.SoldiersCost, left, top, columnWidth, buttonHeight, tooltipMargin);
		top += buttonHeight + margin;
		TheShip.Crew[3] = DoOutfitterCrewElement("Doctors\t\t\t\t\t\t", Ship.DoctorsDescription, TheShip.Crew[3], Ship.DoctorsCost, left, top, columnWidth, buttonHeight, tooltipMargin);
		top += buttonHeight + margin;
		TheShip.Crew[4] = DoOutfitterCrewElement("Priests\t\t\t\t\t\t", Ship.PriestsDescription, TheShip.Crew[4], Ship.PriestsCost, left, top, columnWidth, buttonHeight, tooltipMargin);
		top += (buttonHeight + margin) * 2;
		
		GUI.color = UIHeadingColor;
		
		// Recomputed because left was moved to the right column; the tooltip area and buttons go
		// back to the left edge.
		left = Screen.width / 2 - (COLUMN_SPACING / 2 + columnWidth + tooltipMargin * 2 + buttonHeight + buttonHeight / 2);
		
		Rect tooltipLabel = new Rect(left, top, (Screen.width / 2 - left) * 2, buttonHeight * 3);
		// GUI.tooltip holds the tooltip of the control under the mouse, here the description
		// passed to a row, and is empty when none is hovered.
		GUI.Label(tooltipLabel, GUI.tooltip);
		top += (buttonHeight + margin) * 2;
		
		Rect loadoutButton = new Rect(left, top, 256, 32);
		if(GUI.Button(loadoutButton, "Default Loadout"))
		{
			// Overwrites the current choices, then recomputes CargoUsed and Debt from scratch
			// instead of adjusting them, so earlier edits leave nothing behind.
			TheShip.Food = TheShip.Rum = 100;
			TheShip.Medicine = TheShip.Gunpowder = 10;
			TheShip.Cannons = 2;
			
			TheShip.CargoUsed = TheShip.Food * Ship.FoodWeight + TheShip.Rum * Ship.RumWeight + TheShip.Medicine * Ship.MedicineWeight +
				TheShip.Cannons * Ship.CannonsWeight + TheShip.Gunpowder * Ship.GunpowderWeight;
			
			// 3 + 3 + 3 + 1 + 0 = 10, the figure written to CrewUsed.
			TheShip.Crew[0] = TheShip.Crew[1] = TheShip.Crew[2] = 3;
			TheShip.Crew[3] = 1; TheShip.Crew[4] = 0;
			TheShip.CrewUsed = 10;
			
			TheShip.Debt = 0;
			TheShip.Debt += TheShip.Food * Ship.FoodCost + TheShip.Rum * Ship.RumCost + TheShip.Medicine * Ship.MedicineCost + TheShip.Cannons * Ship.CannonsCost + TheShip.Gunpowder * Ship.GunpowderCost;
			TheShip.Debt += TheShip.Crew[0] * Ship.DeckhandsCost + TheShip.Crew[1] * Ship.EngineersCost + TheShip.Crew[2] * Ship.SoldiersCost + TheShip.Crew[3] * Ship.DoctorsCost + TheShip.Crew[4] * Ship.PriestsCost;
		}
		
		top += 48;
		Rect clearLoadoutButton = new Rect(left, top, 256, 32);
		if(GUI.Button(clearLoadoutButton, "Clear Loadout"))
		{
			TheShip.Food = TheShip.Rum = 0;
			TheShip.Medicine = TheShip.Cannons = TheShip.Gunpowder = 0;
			TheShip.CargoUsed = 0;
			
			TheShip.Crew[0] = TheShip.Crew[1] = TheShip.Crew[2] = TheShip.Crew[3] = TheShip.Crew[4] = 0;
			TheShip.CrewUsed = 0;
			
			TheShip.Debt = 0;
		}
		
		top += 48;
		// Sailing is offered only with at least one crew member; otherwise a hint takes the
		// button's place.
		if(TheShip.GetCrewCount() > 0)
		{
			Rect goButton = new Rect(left, top, 256, 32);
			if(GUI.Button(goButton, "Set Sail!"))
				SetState(GameState.InGame);
		}
		else
		{
			Rect hintLabel = new Rect(left, top, 512, 32);
			GUI.Label(hintLabel, "Add some crew members before embarking on your journey.");
		}
	}

    private void EnterState(GameState state)
    {
        switch(state)
        {
            case GameState.Title: break;
            case GameState.About: break;
            case GameState.GameIntro: break;
            case GameState.Outfitter:
                // Removes the ship from any earlier run, so each expedition starts from the
                // prefab's values.
                if (TheShip)
                    Destroy(TheShip.gameObject);

                TheShip = (Ship)Instantiate(ShipPrefab, Vector3.zero, Quaternion.identity);
                break;
            case GameState.InGame:
			{
				// The integer Random.Range excludes its upper bound, so the home port always lands
				// inside the grid.
				int x = Random.Range(0, MapWidth), y = Random.Range(0, MapHeight);
				
				int i, j;
				for(i = 0; i < MapWidth; i++)
				{
					for(j = 0; j < MapHeight; j++)
					{
						// Three cases: the port cell, its up to eight neighbors, and everything
						// else. Neighbors at the map edge are clipped, because the loops visit
						// only in-grid cells.
						if(i == x && j == y)
						{
							Tile tileToSpawn = HomePortTile;
							Vector3 tilePosition = new Vector3(i, j, 0.0f);
							Instantiate(tileToSpawn, tilePosition, Quaternion.identity);
						}
						else if(i >= (x - 1) && i <= (x + 1) && j >= (y - 1) && j <= (y + 1))
						{
							// Neighbors of the port start revealed with the index-0 prefab at z 0,
							// so the first moves need no reveal.
							Tile tileToSpawn = TilePrefabs[0];
							Vector3 tilePosition = new Vector3(i, j, 0.0f);
							Instantiate(tileToSpawn, tilePosition, Quaternion.identity);
						}
						else
						{
							Tile tileToSpawn = UnexploredTile;
							// Unexplored tiles sit at z -0.5, apart from revealed tiles at z 0.
							Vector3 tilePosition = new Vector3(i, j, -0.5f);
							
							Instantiate(tileToSpawn, tilePosition, Quaternion.identity);
						}
					}
				}

                // The ship starts on the home port cell at its own depth.
                TheShip.transform.position = new Vector3(x, y, Ship.ZOffset);
                TheShip.gameObject.active = true;
				
                // Redraws the storm cell until its 3D distance from the ship exceeds 2. The z
                // offsets of ship and storm count toward that distance.
                while(true)
                {
                    Storm.transform.position = new Vector3(Random.Range(0, MapWidth), Random.Range(0, MapHeight), Storm.ZOffset);
                    if (Vector3.Distance(TheShip.transform.position, Storm.transform.position) > 2.0f)
                        break;
                }
                Storm.gameObject.active = true;
            	
				// Added in reverse reading order: the log is drawn newest first, so the welcome
				// line appears on top.
				UIMessage("Keep an eye on your supplies (to the right), and avoid tropical storms!");
                UIMessage("To explore an uncharted island, simply move onto its space.");
                UIMessage("To move, click on a square or use the arrow keys, numpad, WASD, or vi keys.");
                UIMessage("Welcome to CONQUISTADOR, captain!");
			} break;
            case GameState.GameOver:
            {
                // Computed once on entry, and the report reads this stored total. For example, 2
                // small islands at value v plus 3 gold at cost g gives 2v + 3g.
                TheShip.DiscoveryValue = 0;
                TheShip.DiscoveryValue += TheShip.SmallIslandsFound * Ship.ValueSmallIsland +
                        TheShip.MediumIslandsFound * Ship.ValueMediumIsland +
                        TheShip.LargeIslandsFound * Ship.ValueLargeIsland +
                        TheShip.CivsFound * Ship.ValueCiv +
                        TheShip.LegendsFound * Ship.ValueLegend +
                        TheShip.Spices * Ship.SpicesCost +
                        TheShip.Opium * Ship.OpiumCost +
                        TheShip.Gold * Ship.GoldCost +
                        TheShip.Artifacts * Ship.ArtifactsCost;
			}
			break;
        }
    }

    private void ExitState(GameState state)
    {
        // Only leaving GameOver does any work; every other transition is handled on entry.
        switch(state)
        {
            case GameState.Title: break;
            case GameState.About: break;
            case GameState.GameIntro: break;
            case GameState.Outfitter: break;
            case GameState.InGame: break;
            case GameState.GameOver:
                {
                    // Removes every Tile in the scene, including the port and revealed tiles, so
                    // the next game builds a fresh grid. The storm is only deactivated and reused;
                    // the ship stays inactive until the outfitter replaces it.
                    Tile[] tilesToDestroy = (Tile[]) GameObject.FindObjectsOfType(typeof(Tile));
                    foreach(Tile tile in tilesToDestroy)
                    {
                        Destroy(tile.gameObject);
                    }

                    TheShip.gameObject.active = false;
                    Storm.gameObject.active = false;
                }
                break;
        }
    }
    /// <summary>
    /// Scans every tile in the scene on each call and returns the first within 0.5 units in 3D, so
    /// the z of the query counts. Returns null when no tile is that close.
    /// </summary>
    public Tile FindTileAtPosition(Vector3 position)
    {
        Tile[] tilesToSearch = (Tile[]) GameObject.FindObjectsOfType(typeof(Tile));
        foreach (Tile tile in tilesToSearch)
        {
            if (Vector3.Distance(tile.transform.position, position) < 0.5f)
                return tile;
        }

        return null;
    }
    /// <summary>
    /// Tiles that are not Unexplored come back unchanged. Otherwise a weighted roll picks a prefab
    /// that replaces the tile. Callers must keep using the returned tile, because the argument's
    /// GameObject is destroyed.
    /// </summary>
    public Tile RevealTile(Tile tile)
    {
        if(tile.Role != TileRole.Unexplored) return tile;

		int totalWeights = ProbabilityOpenSea + ProbabilitySmallIsland + ProbabilityMediumIsland + ProbabilityLargeIsland;
		// With default weights 50/25/15/10, the roll is 0..99. Below 50 gives open sea; 50–74
		// draws index 1–3, 75–89 draws 4–6, and 90–99 draws 7–9.
		int randomCall = Random.Range(0, totalWeights);
		
		int tileRoleIndex = 0;
		if(randomCall < ProbabilityOpenSea)
		{
			tileRoleIndex = 0;
		}
		else if(randomCall < ProbabilityOpenSea + ProbabilitySmallIsland)
		{
			tileRoleIndex = Random.Range(1, 4); // exclusive of end
		}
		else if(randomCall < ProbabilityOpenSea + ProbabilitySmallIsland + ProbabilityMediumIsland)
		{
			tileRoleIndex = Random.Range(4, 7); // exclusive of end
		}
		else
		{
			tileRoleIndex = Random.Range(7, 10); // exclusive of end
		}
		
		Tile tileToSpawn = TilePrefabs[tileRoleIndex];
		// The new tile keeps the old tile's x, y and rotation but moves to z 0, the depth of
		// revealed tiles.
		Tile newTile = (Tile) Instantiate(tileToSpawn, new Vector3(tile.transform.position.x, tile.transform.position.y, 0.0f), tile.transform.rotation);
		
		// Counters follow the role of the spawned prefab, not the band rolled. Only the three
		// island roles add a discovery; open sea and any other role add nothing.
		switch(newTile.Role)
		{
			case TileRole.OpenSea:
                break;
            case TileRole.SmallIsland:
                TheShip.SmallIslandsFound++;
                break;
            case TileRole.MediumIsland:
                TheShip.MediumIslandsFound++;
                break;
            case TileRole.LargeIsland:
                TheShip.LargeIslandsFound++;
                break;
		}

        // Unity's Destroy takes effect at the end of the frame, so the old tile can still show up
        // in scene searches until then.
        Destroy(tile.gameObject);
        return newTile;
    }
	
    /// <summary>
    /// Trims the oldest entries, then appends, so the list stays near UIMaxMessages. With 4 entries
    /// and a limit of 4, one is removed before the new line is added, giving 4 again.
    /// </summary>
    public void UIMessage(string message)
    {
        for (int i = 0; i < Mathf.Max(UIMessages.Count - (UIMaxMessages - 1), 0); i++)
            UIMessages.RemoveAt(0);
		
        UIMessage newLine;
        // UIMessage is a value type filled field by field; its copy is boxed into the ArrayList,
        // and each new line starts white and fully opaque.
        newLine.message = message;
        newLine.birthTime = Time.time;
        newLine.color = Color.white;
		
        UIMessages.Add(newLine);
    }
}
