/*
 * A storm marker that hides itself on Start and, while m_isMoving is set, slides linearly toward
 * m_moveEnd over MoveTime seconds; the ship measures its distance to the storm and spawns
 * StormEvent.
 */
using UnityEngine;

public class Storm: MonoBehaviour
{
  // Storm stats
  public static float ZOffset = -0.025f;
  public float MoveTime = 2f;
  public Event StormEvent;
  protected GM gm;
  protected bool m_isMoving = false;
  protected float m_moveStartTime = 0f;
  protected Vector3 m_moveStart = Vector3.zero;
  protected Vector3 m_moveEnd = Vector3.zero;
  protected Tile m_moveEndTile = null;
  void Start()
  {
    gm = (GM)FindObjectOfType (typeof(GM));

    gameObject.active = false;
  }
  void Update()
  {
    if (m_isMoving)
    {
      float timePercent = Mathf.Clamp ((Time.time - m_moveStartTime) / MoveTime, 0f, 1f);
      transform.position = m_moveStart + ((m_moveEnd - m_moveStart) * timePercent);
      if (timePercent >= 1f)
      {
        m_isMoving = false;
      }
    }
  }
}
