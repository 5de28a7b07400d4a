using UnityEngine;

/// <summary>
/// Drags the IDragable under the pointer while the mouse button is held. Switching its object off
/// switches dragging off.
/// </summary>
public class DragDropManager : Singleton<DragDropManager>
{
    private IDragable current;

    private void Update()
    {
        Vector2 worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (Input.GetMouseButtonDown(0))
        {
            foreach (Collider2D hit in Physics2D.OverlapPointAll(worldPosition))
            {
                if (hit.TryGetComponent(out IDragable dragable) && dragable.CanDragged())
                {
                    current = dragable;
                    current.BeginDrag();
                    break;
                }
            }
        }

        if (current == null)
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            current.Drag(worldPosition);
        }

        if (Input.GetMouseButtonUp(0))
        {
            current.EndDrag();
            current = null;
        }
    }
}
