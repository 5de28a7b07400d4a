/*
 * Moves the given transform onto this object's position, which Roboter uses as its home spot.
 */
using UnityEngine;

public class PositionSetter : MonoBehaviour
{
    public void SetPositiontoThis(Transform oldTransform)
    {
        oldTransform.position = transform.position;
    }
}
