/*
 * Slides a box one cell when pushed. If no collider lies under the destination, the box sinks one
 * more unit after arriving and then ignores pushes.
 */
using DG.Tweening;
using UnityEngine;

public class PushBox : MonoBehaviour
{
    [SerializeField] TileColor pushColor;
    /// <summary>
    /// Once dropped, the box does not move again until TileTag.ResetMovable clears this flag.
    /// </summary>
    bool dropped;
    public TileColor PushColor
    {
        get { return pushColor; }
    }

    public void MoveBox(Vector3 dir)
    {
        print("move box");
        if (!dropped)
        {
            // The check looks at the cell directly below where the box will land.
            if (Physics.OverlapBox(transform.position + dir + Vector3.down , Vector3.one * 0.45f).Length != 0)
            {
                transform.DOMove(transform.position + dir, 0.5f);
            }
            else
            {
                // Drop runs only after the slide completes, so the box sinks from its new cell.
                transform.DOMove(transform.position + dir, 0.5f).OnComplete(() =>
                {
                    Drop();
                });
            }
        }
    }

    public void ResetDropped()
    {
        dropped = false;
    }

    void Drop()
    {
        dropped = true;
        transform.DOMove(transform.position + Vector3.down, 0.5f);
    }
}
