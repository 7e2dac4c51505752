// Stand-in for Joystick Pack's Joystick: the host sets Direction as a touch would.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    public Vector2 Direction;
    public float Horizontal { get { return Direction.x; } }
    public float Vertical { get { return Direction.y; } }
}
