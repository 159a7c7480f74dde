using UnityEngine;

/// <summary>
/// Scrolls the tilemap against the background scroll, starting at startTime frames.
/// </summary>
public class Stage06Tilemap : BaseGameObject
{
    [SerializeField] BgManager bgManager;
    [SerializeField] int startTime;

    public Vector3 move;

    int count;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (bgManager && count >= startTime)
        {
            Vector3 pos = Vector3.zero;

            // Gives a per-frame offset, not an absolute position, because it is added to
            // localPosition below.
            pos.x = -move.x * bgManager.scrollRate.x;
            pos.y = -move.y * bgManager.scrollRate.y;

            transform.localPosition += pos;
        }

        count++;
    }
}
