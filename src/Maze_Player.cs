/*
 * Moves a 2D rigidbody from the on-screen joystick on each physics step while canMove is set; Kill
 * clears canMove.
 */
using UnityEngine;

public class Maze_Player : MonoBehaviour
{
    float limitF = 5;
    Rigidbody2D thisRB;
    Animator anim;
    Joystick joy;
    public Vector2 previousMovement = new Vector2(0,0);
    public bool canMove = true;
    private void Awake()
    {
        thisRB = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        joy = GameObject.Find("Joystick").GetComponent<Joystick>();
    }
    private void FixedUpdate()
    {
        if(canMove)
        {
            Move();
        }
    }
    public void Move()
    {
        // Velocity is the joystick direction times 5, so a full push along (0.6, 0.8) moves at (3,
        // 4) units per second.
        thisRB.velocity = joy.Direction * limitF;
    }
    //Usado pelas setas
    public void MoveHorizontal(float multiplier)
    {
        // The arrow methods stop the body and store a 5-unit movement in previousMovement, which
        // Move does not read.
        thisRB.velocity = Vector2.zero;
        previousMovement = new Vector2(multiplier * limitF,0);
    }
    public void MoveVertical(float multiplier)
    {
        thisRB.velocity = Vector2.zero;
        previousMovement = new Vector2(0,multiplier * limitF);
    }
    public void Kill()
    {
        canMove = false;
    }
}
