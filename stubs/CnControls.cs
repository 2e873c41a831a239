// Stand-in for the CN Controls joystick (CnControls): it keeps the horizontal direction of the last
// drag, measured from the joystick's position (below 0 is left); it stays after release.
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls;

public class SimpleJoystick : MonoBehaviour, IDragHandler
{
    public static float hipDirection;

    public void OnDrag(PointerEventData eventData) => hipDirection = eventData.position.x - transform.position.x;
}
