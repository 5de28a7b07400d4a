/*
 * Swaps a UI image between a highlight sprite and a normal sprite as the pointer enters and leaves
 * this object, using the event system's pointer callbacks.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HoverEffect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private Sprite noHighlight;
    [SerializeField] private Sprite highlight;
    [SerializeField] private Image uiHover;

    public void OnPointerEnter(PointerEventData eventData)
    {
        uiHover.sprite = highlight;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        uiHover.sprite = noHighlight;
    }
}
