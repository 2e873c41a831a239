using UnityEngine;
using UnityEngine.EventSystems;

// The fire button: shoot is true while it is held.
public class shoting : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public static bool shoot;

    public void OnPointerDown(PointerEventData eventData)
    {
        shoot = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        shoot = false;
    }
}
