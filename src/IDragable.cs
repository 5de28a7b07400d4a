/*
 * Drag contract: start, move to a position, end, and a permission check.
 */
using UnityEngine;

public interface IDragable 
{
    void BeginDrag();

    void Drag(Vector2 position);

    void EndDrag();

    bool CanDragged();
}
