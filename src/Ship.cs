/*
 * Holds the expedition's cargo, crew, morale and hull condition and runs one turn each time the
 * ship finishes a move. MoveTo records a target tile; Update slides the ship there over MoveTime,
 * then applies food and rum upkeep, repairs and disease, reveals the eight surrounding tiles, and
 * either resolves a storm or lets the arrival tile try its event. Cargo changes made here go
 * through ChangeResource, which keeps CargoUsed in step with item weights and reports each change
 * through GM. The game ends through GM.SetState when the crew is gone, a mutiny roll succeeds, the
 * hull reaches zero or a storm catches the ship off open sea.
 */
using UnityEngine;

public class Ship: MonoBehaviour
{
  // Ship stats - put in order of relevance to make managing inspector easier
  public static float ZOffset = -0.1f;
  /// <summary>
  /// Seconds a move takes; Update divides elapsed time by this to get the 0..1 travel fraction.
  /// </summary>
  public static float MoveTime = 0.75f;
  /// <summary>
  /// Measured in weight units, not item counts: ChangeResource treats CargoCapacity minus CargoUsed
  /// as free space.
  /// </summary>
  public static int CargoCapacity = 500;
  public static int CrewCapacity = 10;
  public static int ValueSmallIsland = 100;
  public static int ValueMediumIsland = 250;
  public static int ValueLargeIsland = 500;
  public static int ValueCiv = 1000;
  public static int ValueLegend = 5000;
  /// <summary>
  /// Percent chance, per turn spent without food, that a crewman dies, compared against
  /// Random.Range(0, 100).
  /// </summary>
  public static int StarvationChance = 40;
  public static int FoodPerCrewman = 1;
  public static int RumPerCrewman = 1;
  /// <summary>
  /// Morale below this triggers a mutiny roll after a move; it is also the roll's range, so morale
  /// 0 makes mutiny certain.
  /// </summary>
  public static int MutinyThreshold = 20;
  /// <summary>
  /// Percent chance per turn, only while no disease is active, of catching scurvy.
  /// </summary>
  public static int ScurvyChance = 5;
  /// <summary>
  /// Condition points each engineer restores per turn.
  /// </summary>
  public static int RepairRate = 3;
  /// <summary>
  /// Weights are cargo units per item, used by ChangeResource both to size free space and to adjust
  /// CargoUsed; e.g. 10 chests of gold take 30 units.
  /// </summary>
  public static int FoodWeight = 1;
  public static int RumWeight = 2;
  public static int MedicineWeight = 1;
  public static int CannonsWeight = 50;
  public static int GunpowderWeight = 2;
  public static int GoldWeight = 3;
  public static int ArtifactsWeight = 5;
  public static int SpicesWeight = 1;
  public static int OpiumWeight = 1;
  public static int FoodCost = 5;
  public static int RumCost = 10;
  public static int MedicineCost = 50;
  public static int CannonsCost = 200;
  public static int GunpowderCost = 10;
  public static int SpicesCost = 50;
  public static int OpiumCost = 100;
  public static int GoldCost = 100;
  public static int ArtifactsCost = 2500;
  /// <summary>
  /// Static initializers run in textual order, so this text is built once from FoodPerCrewman's
  /// initial value and does not follow later changes to it.
  /// </summary>
  public static string FoodDescription = "Stock enough food so the crew doesn't starve to death during the expedition! Each crew member consumes " + FoodPerCrewman.ToString () + " crate(s) of food per turn.";
  public static string RumDescription = "Rum keeps up the crew's morale during the expedition. Each crew member consumes " + RumPerCrewman.ToString () + " barrel(s) of rum per turn.";
  public static string MedicineDescription = "Medicine can prevent diseases from killing crew members.";
  public static string CannonsDescription = "Cannons are useful for protecting yourself from pirates and other dangers. They require gunpowder to operate.";
  public static string GunpowderDescription = "Gunpowder is used every time you fire your cannons. Each cannon consumes 1 barrel of gunpowder each time it fires.";
  public static string GoldDescription = "Just your average, everyday treasure.";
  public static string ArtifactsDescription = "High-value treasures.";
  public static string SpicesDescription = "Spices are a much sought-after commodity.";
  public static string OpiumDescription = "Opium is an extremely valuable commodity.";
  public static int DeckhandsCost = 100;
  public static int EngineersCost = 200;
  public static int SoldiersCost = 250;
  public static int DoctorsCost = 500;
  public static int PriestsCost = 400;
  public static string DeckhandsDescription = "Deckhands navigate the ship, especially when you're trying to outmaneuver enemies and outrun storms.";
  public static string EngineersDescription = "Engineers manage the cannons, can mitigate and repair damage to the ship.";
  public static string SoldiersDescription = "Soldiers defend the ship from enemy boarding parties, board enemy ships, and deal with any threats found when exploring islands.";
  public static string DoctorsDescription = "Doctors reduce the mortality rate of diseases.";
  public static string PriestsDescription = "Priests are currently completely useless, much like in real life.";
  public int Debt = 0;
  /// <summary>
  /// Weight currently in the hold; ChangeResource raises it on loading and lowers it on spending.
  /// </summary>
  public int CargoUsed = 0;
  /// <summary>
  /// Lowered together with the Crew array in KillRandomCrewman.
  /// </summary>
  public int CrewUsed = 0;
  public bool CrewMutinied = false; // false means crew is just starving
  public bool AbandonedMission = false; // false means you ran out of  food or the crew mutinied
  public int Food = 0;
  public int Rum = 0; 
  public int Medicine = 0;
  public int Cannons = 0;
  public int Gunpowder = 0;
  public int Gold = 0;
  public int Artifacts = 0;
  public int Spices = 0;
  public int Opium = 0;
  public int DiscoveryValue = 0;
  public int SmallIslandsFound = 0;
  public int MediumIslandsFound = 0;
  public int LargeIslandsFound = 0;
  public int CivsFound = 0;
  public int LegendsFound = 0;
  // 0 = deckhands
  // 1 = engineers
  // 2 = soldiers
  // 3 = doctors
  // 4 = priests
  public int[] Crew = new int[5];
  /// <summary>
  /// Counted down once per completed move; the disease clears on the turn after this reaches zero,
  /// so a duration of 5 lasts six turns.
  /// </summary>
  public int DiseaseTurnsLeft = 0;
  /// <summary>
  /// Percent chance of a death per turn without medicine, before dividing by doctors plus one.
  /// </summary>
  public int DiseaseMortalityRate = 0;
  /// <summary>
  /// Empty means no disease; Update tests this to choose between running the current disease and
  /// rolling for scurvy.
  /// </summary>
  public string DiseaseName = "";
  /// <summary>
  /// Held within 0..100 by the Max and Min clamps in Update.
  /// </summary>
  public int CrewMorale = 100;
  public int ShipCondition = 100;
  /// <summary>
  /// Found in Start; every GM call in this class needs Start to have run first.
  /// </summary>
  protected GM gm;
  protected bool m_isMoving = false;
  protected float m_moveStartTime = 0f;
  protected Vector3 m_moveStart = Vector3.zero;
  protected Vector3 m_moveEnd = Vector3.zero;
  /// <summary>
  /// Target of the current or last move; it stays set after arrival so the mutiny check can clear
  /// it, and it is the tile asked to TryEvent.
  /// </summary>
  protected Tile m_moveEndTile = null;

  // Initialize
  void Start()
  {
    gm = (GM)FindObjectOfType (typeof(GM));

    // An inactive GameObject gets no Update calls, so the ship does nothing until other code
    // activates it.
    gameObject.active = false;
  }

  /// <summary>
  /// Runs every frame: game-over checks first, then either advances a move in progress, running the
  /// turn on the frame it completes, or reads movement keys.
  /// </summary>
  void Update()
  {
    // Count the crew
    int crewCount = GetCrewCount ();

    // Death/game-over cases
    if (crewCount <= 0)
    {
      // No crew left to sail the ship
      gm.SetState (GameState.GameOver);
    }
    // m_moveEndTile is tested as a Unity object, so a destroyed tile counts as null here.
    if (CrewMorale < MutinyThreshold && !m_isMoving && m_moveEndTile)
    {
      // Rolled once per turn: on the first frame after a move and any event it opened, and
      // clearing m_moveEndTile marks the roll done. The roll is 0..19, so the mutiny chance is
      // (20 - morale) / 20; e.g. morale 5 gives 15 in 20, i.e. 75%.
      m_moveEndTile = null;
      if (Random.Range (0, MutinyThreshold) < MutinyThreshold - CrewMorale)
      {
        // Mutiny
        gm.UIMessage ("The crew has mutinied!");
        CrewMutinied = true;
        gm.SetState (GameState.GameOver);
      }
      else
      {
        // Warning
        gm.UIMessage ("The crew is upset. A mutiny seems imminent...");
      }
    }
    // Like the other game-over checks, this does not return, so the rest of Update still runs this
    // frame.
    if (ShipCondition <= 0)
    {
      // Ship is destroyed and sinking
      gm.UIMessage ("You have shipwrecked!");
      gm.SetState (GameState.GameOver);
    }

    // Handle ourselves moving (smoothly)
    if (m_isMoving)
    {
      // Clamped so the ship never overshoots; e.g. 0.375 s into a 0.75 s move gives 0.5, halfway.
      float timePercent = Mathf.Clamp ((Time.time - m_moveStartTime) / MoveTime, 0f, 1f);
      transform.position = m_moveStart + ((m_moveEnd - m_moveStart) * timePercent);
      // The turn runs only on the one frame this reaches 1, because m_isMoving is cleared straight
      // after.
      if (timePercent >= 1f)
      {
        m_isMoving = false;

        // When this happens spend some resources as a penalty for moving
        int foodConsumed = crewCount * FoodPerCrewman;
        if (Food <= 0)
        {
          // Starving
          CrewMorale = Mathf.Max (CrewMorale - (foodConsumed / (Crew [4] <= 0? 1 : 2)), 0);
          gm.UIMessage ("Morale falls due to lack of food.");
          if (Random.Range (0, 100) < StarvationChance)
          {
            KillRandomCrewman ();
            gm.UIMessage ("A crewman has died of starvation.");
          }
        }
        else
        {
          // ChangeResource caps the deduction at the stock, so a partial supply empties the hold
          // this turn without any starvation penalty.
          Food = ChangeResource ("crates of food", -foodConsumed, Food, FoodWeight);
        }
        int rumConsumed = crewCount * RumPerCrewman;
        if (Rum <= 0)
        {
          // Have no rum to drink
          CrewMorale = Mathf.Max (CrewMorale - (rumConsumed / (Crew [4] <= 0? 1 : 2)), 0);
          gm.UIMessage ("The crew grows restless in the absence of rum.");
        }
        else
        {
          Rum = ChangeResource ("barrels of rum", -rumConsumed, Rum, RumWeight);
          // Morale rises by the full rum demand, not by what ChangeResource removed; e.g. 8 crew
          // with 3 barrels still gain 8, up to 100.
          CrewMorale = Mathf.Min (CrewMorale + rumConsumed, 100);
        }

        // Repair rate depends on how many engineers we have
        if (ShipCondition < 100 && Crew [1] > 0)
        {
          // e.g. 2 engineers restore 6 points per turn.
          int repair = Crew [1] * RepairRate;
          ShipCondition = Mathf.Min (ShipCondition + repair, 100);
          gm.UIMessage ("Your engineers have made some repairs to the ship.");
        }

        // Handle diseases
        if (DiseaseName != "")
        {
          // While turns remain, each turn either spends medicine or, with none, rolls a death at
          // DiseaseMortalityRate / (doctors + 1) percent in integer division; e.g. 25 with 2
          // doctors gives 8%.
          if (DiseaseTurnsLeft > 0)
          {
            // Consume medicine
            if (Medicine > 0)
            {
              // One case per crewman per turn; as long as any medicine is aboard when the turn
              // starts, no death is rolled.
              Medicine = ChangeResource ("cases of medicine", -crewCount, Medicine, MedicineWeight);
              if (Medicine <= 0)
              {
                // Medicine ran out this turn
                gm.UIMessage ("The ship has run out of medicine.");
              }
            }
            else
            {
              // Disease is not treated effectively
              if (Random.Range (0, 100) < DiseaseMortalityRate / (Crew [3] + 1))
              {
                // Doctors mitigate disease mortality
                KillRandomCrewman ();
                gm.UIMessage ("A crewman has been killed by the " + DiseaseName + ".");
              }
            }
            // Counts down whether or not medicine was used.
            DiseaseTurnsLeft--;
          }
          else
          {
            // Disease clears up
            gm.UIMessage ("The crew's " + DiseaseName + " has cleared up.");
            // Clearing the name allows scurvy to be rolled again from the next turn.
            DiseaseName = "";
          }
        }
        else if (Random.Range (0, 100) < ScurvyChance)
        {
          // Five turns of countdown at 25% base mortality.
          InflictDisease ("Scurvy", 5, 25);
        }

        // Reveal unexplored tiles around the ship when you move
        Tile tile = gm.FindTileAtPosition (transform.position + new Vector3 (-1f, 1f, 0f));
        // Each of the eight neighbours is looked up in turn; only Unexplored tiles are revealed,
        // and positions with no tile are skipped.
        if (tile && tile.Role == TileRole.Unexplored)
          gm.RevealTile (tile);
        tile = gm.FindTileAtPosition (transform.position + new Vector3 (0f, 1f, 0f));
        if (tile && tile.Role == TileRole.Unexplored)
          gm.RevealTile (tile);
        tile = gm.FindTileAtPosition (transform.position + new Vector3 (1f, 1f, 0f));
        if (tile && tile.Role == TileRole.Unexplored)
          gm.RevealTile (tile);
        tile = gm.FindTileAtPosition (transform.position + new Vector3 (1f, 0f, 0f));
        if (tile && tile.Role == TileRole.Unexplored)
          gm.RevealTile (tile);
        tile = gm.FindTileAtPosition(transform.position + new Vector3(1f, -1f, 0f));
        if (tile && tile.Role == TileRole.Unexplored)
          gm.RevealTile (tile);
        tile = gm.FindTileAtPosition (transform.position + new Vector3 (0f, -1f, 0f));
        if (tile && tile.Role == TileRole.Unexplored)
          gm.RevealTile (tile);
        tile = gm.FindTileAtPosition (transform.position + new Vector3 (-1f, -1f, 0f));
        if (tile && tile.Role == TileRole.Unexplored)
          gm.RevealTile (tile);
        tile = gm.FindTileAtPosition (transform.position + new Vector3 (-1f, 0f, 0f));
        if (tile && tile.Role == TileRole.Unexplored)
          gm.RevealTile (tile);

        // Did we hit a storm? Die if in shallows
        if (Vector3.Distance (transform.position, gm.Storm.transform.position) < 0.5f)
        {
          // Tiles sit one unit apart, so a distance under 0.5 means the ship ended on the storm's
          // tile.
          tile = gm.FindTileAtPosition (transform.position);
          if (tile.Role != TileRole.OpenSea)
          {
            gm.UIMessage ("The storm dashed your ship apart against the rocks! (Next time stick to open sea when storms are nearby.)");
            ShipCondition = 0;
            gm.SetState (GameState.GameOver);
          }
          else
          {
            // On open sea the storm's event is spawned instead, and the arrival tile's TryEvent is
            // not called this turn.
            Instantiate (gm.Storm.StormEvent, this.transform.position, Quaternion.identity);
          }
        }
        else
        {
          // Did we arrive at a magic place? Try the event
          m_moveEndTile.TryEvent ();
        }
      }
    }
    else if (gm.GetState () == GameState.InGame)
    {
      // Movement keys to give us something to do while we're alive ^_^
      if (Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown (KeyCode.A) || Input.GetKeyDown (KeyCode.H) || Input.GetKeyDown (KeyCode.Keypad4))
      {
        // Arrow keys, WASD, HJKL and the numpad move orthogonally; the else-if chain handles only
        // the first matching key each frame, and no key is read while a move is running.
        Tile tile = gm.FindTileAtPosition (transform.position + new Vector3 (-1f, 0f, 0f));
        if (tile)
          MoveTo (tile);
      }
      else if (Input.GetKeyDown (KeyCode.RightArrow) || Input.GetKeyDown (KeyCode.D) || Input.GetKeyDown (KeyCode.L) || Input.GetKeyDown (KeyCode.Keypad6))
      {
        Tile tile = gm.FindTileAtPosition (transform.position + new Vector3 (1f, 0f, 0f));
        if (tile)
          MoveTo (tile);
      }
      else if (Input.GetKeyDown (KeyCode.UpArrow) || Input.GetKeyDown (KeyCode.W) || Input.GetKeyDown (KeyCode.K) || Input.GetKeyDown (KeyCode.Keypad8))
      {
        Tile tile = gm.FindTileAtPosition (transform.position + new Vector3 (0f, 1f, 0f));
        if (tile)
          MoveTo (tile);
      }
      else if (Input.GetKeyDown (KeyCode.DownArrow) || Input.GetKeyDown (KeyCode.S) || Input.GetKeyDown (KeyCode.J) || Input.GetKeyDown (KeyCode.Keypad2))
      {
        Tile tile = gm.FindTileAtPosition (transform.position + new Vector3 (0f, -1f, 0f));
        if (tile)
          MoveTo (tile);
      }
      else if (Input.GetKeyDown (KeyCode.Q) || Input.GetKeyDown (KeyCode.Y) || Input.GetKeyDown (KeyCode.Keypad7))
      {
        // Diagonals use Q/E/Z/C, Y/U/B/N and the numpad corners.
        Tile tile = gm.FindTileAtPosition (transform.position + new Vector3 (-1f, 1f, 0f));
        if (tile)
          MoveTo (tile);
      }
      else if (Input.GetKeyDown (KeyCode.E) || Input.GetKeyDown (KeyCode.U) || Input.GetKeyDown (KeyCode.Keypad9))
      {
        Tile tile = gm.FindTileAtPosition (transform.position + new Vector3 (1f, 1f, 0f));
        if (tile)
          MoveTo (tile);
      }
      else if (Input.GetKeyDown (KeyCode.Z) || Input.GetKeyDown (KeyCode.B) || Input.GetKeyDown (KeyCode.Keypad1))
      {
        Tile tile = gm.FindTileAtPosition (transform.position + new Vector3 (-1f, -1f, 0f));
        if (tile)
          MoveTo (tile);
      }
      else if (Input.GetKeyDown (KeyCode.C) || Input.GetKeyDown (KeyCode.N) || Input.GetKeyDown (KeyCode.Keypad3))
      {
        Tile tile = gm.FindTileAtPosition (transform.position + new Vector3 (1f, -1f, 0f));
        if (tile)
          MoveTo (tile);
      }
    }
  }

  // Start gliding to the tile; Update finishes the move over MoveTime and then runs the turn.
  public void MoveTo (Tile tile)
  {
    m_isMoving = true;
    m_moveStartTime = Time.time;
    m_moveStart = transform.position;
    // The tile's x and y are kept, but z is forced to ZOffset.
    m_moveEnd = new Vector3 (tile.transform.position.x, tile.transform.position.y, ZOffset);
    // Kept for the arrival turn's TryEvent and for the mutiny check.
    m_moveEndTile = tile;
  }

  /// <summary>
  /// Returns the new amount for the caller to assign back. A positive delta loads up to free space,
  /// a negative one spends down to zero, and zero returns current with no message.
  /// </summary>
  public int ChangeResource (string quantifier, int delta, int current, int weightPerUnit)
  {
    // If we're taking something on board, figure out how much we have space for
    if (delta > 0)
    {
      // Free space in whole items by integer division; e.g. 500 capacity, 490 used and gold at
      // weight 3 fits 10/3 = 3 chests.
      int spaceAvailable = (CargoCapacity - CargoUsed) / weightPerUnit;
      if (delta > spaceAvailable)
      {
        gm.UIMessage ("The cargo hold is full. " + (delta - spaceAvailable).ToString () + " " + quantifier + " had to be left behind.");
        delta = spaceAvailable;
      }
      // With a full hold this reports 0 acquired.
      gm.UIMessage (delta.ToString () + " " + quantifier + " acquired.");
      CargoUsed += delta * weightPerUnit;
      return current + delta;
    }

    // If we're spending, figure out how much we have left to spend
    else if (delta < 0)
    {
      delta = Mathf.Abs (delta);
      // Capped at the stock so the result never goes negative; e.g. spending 8 of 3 removes 3 and
      // reports 0 left.
      delta = Mathf.Min (delta, current);
      gm.UIMessage (delta.ToString () + " " + quantifier + " consumed. You have " + (current - delta).ToString () + " left.");
      // Reduced by the amount actually removed, not the amount asked for.
      CargoUsed -= delta * weightPerUnit;
      return current - delta;
    }

    return current;
  }

  public int GetCrewCount ()
  {
    // Sum of all five crew types in the order listed above Crew.
    return Crew [0] + Crew [1] + Crew [2] + Crew [3] + Crew [4];
  }

  public void InflictDisease (string name, int duration, int mortality)
  {
    DiseaseName = name;
    DiseaseTurnsLeft = duration;
    // A new disease replaces any current one and restarts the countdown.
    DiseaseMortalityRate = Mathf.Clamp (mortality, 0, 100);
    gm.UIMessage ("The crew has contracted " + DiseaseName + ".");
  }

  public void KillRandomCrewman ()
  {
    // Without this guard the search loop below would never find a filled slot and would spin
    // forever.
    if (GetCrewCount () <= 0)
      return;

    // Kill a crewman, starting from a random type and working through the hierarchy until we find a crewman to kill
    int type = Random.Range (0, 5);
    while (true)
    {
      if (Crew [type] > 0)
      {
        Crew [type]--;
        CrewUsed--;
        break;
      }
      type++;
      if (type > 4)
        type = 0;
    }
  }
}
