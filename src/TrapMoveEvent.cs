/*
 * Serializable data grouping start and end target objects, speed, acceleration and body scale.
 */
using UnityEngine;

[System.Serializable]
public class TrapMoveEvent
{
    public GameObject startPositionTarget;

    public float speed;

    public float acceleration;

    public GameObject endPositionTarget;

    public Vector3 bodyScale = Vector3.zero;
}
