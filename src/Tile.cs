using UnityEngine;

public class Tile: MonoBehaviour
{
  public Texture HighlightTexture;
  public TileRole Role;
  public Event[] Events;
  public int[] EventProbability;
  protected GM gm;
  protected bool m_hasMouse;
  protected bool m_hasTriedEvent = false;
  void OnGUI()
  {
    if (m_hasMouse && gm.GetState () == GameState.InGame)
    {
      Camera mainCamera = Camera.main;
      Vector3 extent1 = mainCamera.WorldToScreenPoint (transform.position - new Vector3 (0.5f, 0.5f, 0f));
      Vector3 extent2 = mainCamera.WorldToScreenPoint (transform.position + new Vector3 (0.5f, 0.5f, 0f));
      // Screen space has y going up and GUI space has y going down, so y is flipped before
      // drawing.
      extent1.y = Screen.height - extent1.y;
      extent2.y = Screen.height - extent2.y;
      // A limit of 1.5 still counts diagonals as adjacent, since the diagonal distance is about
      // 1.414.
      GUI.color = Vector3.Distance (transform.position, gm.TheShip.transform.position) >= 1.5f ? Color.red : Color.green;
      Rect drawRect = new Rect (extent1.x, extent1.y, extent2.x - extent1.x, extent2.y - extent1.y);
      GUI.DrawTexture (drawRect, HighlightTexture);
    }
  }
  void OnMouseDown()
  {
    if (m_hasMouse && gm.GetState () == GameState.InGame)
    {
      // Tile must be adjacent to the ship
      float distance = Vector3.Distance (transform.position, gm.TheShip.transform.position);
      // Above 0.5 excludes the ship's own tile; below 1.5 allows all eight neighbours.
      if (distance > 0.5f && distance < 1.5f)
      {
        gm.TheShip.MoveTo (this);
      }
    }
  }
  void OnMouseEnter()
  {
    if (gm.GetState () == GameState.InGame)
    {
      m_hasMouse = true;
    }
  }
  void OnMouseExit()
  {
    if (gm.GetState () == GameState.InGame)
    {
      m_hasMouse = false;
    }
  }

  // Initialize
  void Start()
  {
    gm = (GM)FindObjectOfType (typeof(GM));
  }
  private int GetRangeSpread (int start, int endInclusive)
  {
    // Any out-of-range or reversed range counts as 0 weight.
    if (start < 0 || start >= EventProbability.Length || endInclusive < start || endInclusive >= EventProbability.Length)
      return 0;

    int sum = 0;
    for (int i = start; i <= endInclusive; i++)
    {
      sum += EventProbability [i];
    }
    return sum;
  }
  public void Reset ()
  {
    // Allows the event to be tried again
    m_hasTriedEvent = false;
  }
  public virtual void TryEvent ()
  {
    if (m_hasTriedEvent)
      return;

    // Sum up all the probabilities
    int eventsSum = GetRangeSpread (0, EventProbability.Length - 1);

    // Select a number between 0 and the sum of probabilities
    int select = Random.Range (0, eventsSum);
    for (int i = 0; i < EventProbability.Length; i++)
    {
      // Which range do we fall into?
      // e.g., if prob is [20, 30, 50] and Random.Range yields 23,
      // it doesn't fall into the range of [0, 20)
      // but it does fall into the subrange [20, 50)
      if (select < GetRangeSpread (0, i))
      {
        // A null slot is a weighted "nothing happens" outcome.
        if (Events [i])
        {
          Instantiate (Events [i], Vector3.zero, Quaternion.identity);
        }
        break;
      }
    }
    // The tile is marked as tried even when no event was spawned.
    m_hasTriedEvent = true;
  }
}
