/*
 * Controls the runner: constant forward speed while allowed, ground detection by a short raycast,
 * jumping with a cooldown and a coyote window, and the death and respawn handshake with the
 * manager and camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EasterRun_Player : MonoBehaviour
{
    /// <summary>
    /// While false, FixedUpdate zeroes velocity, so the player stands still.
    /// </summary>
    public bool canGo;

    bool canJump = true;

    Rigidbody2D rb;
    Transform pew;

    SpriteRenderer sr;
    Animator anim;
    public static EasterRun_Player instance;

    /// <summary>
    /// Ground state from the previous FixedUpdate, compared with the current one to detect leaving
    /// or landing.
    /// </summary>
    bool previousStateGround;

    bool coyote;

    Vector3 startingPos;
    Coroutine running;

    /// <summary>
    /// Needs a child named Pew as the ground probe origin and a SpriteRenderer in children.
    /// </summary>
    public void Awake()
    {

        instance = this;
        startingPos = transform.position;
        anim = GetComponent<Animator>();
        pew = transform.Find("Pew").GetComponent<Transform>();
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponentInChildren<SpriteRenderer>();
    }

    public void FixedUpdate()
    {
        isGrounded();

        // The sprite tilts against horizontal speed: at 15 units/s it is rotated -15 degrees on z.
        var rotatin = new Vector3(0, 0, -rb.velocity.x);
        sr.transform.rotation = Quaternion.Euler(rotatin);

        if (canGo)
        {
            // Horizontal speed is forced to 15 every physics step while vertical speed is kept, so
            // gravity and jumps still apply.
            rb.velocity = new Vector2(15, rb.velocity.y);
        }
        else
        {
            rb.velocity = Vector2.zero;
        }

        // Leaving the ground without a jump opens a coyote window of about 0.5 s in which Jump
        // still works. Only one window runs at a time.
        if(previousStateGround && !isGrounded() && canJump && running == null)
        {
            running = StartCoroutine(CoyoteTime());
        }
        // A ground contact after a step in the air plays the landing animation.
        if(!previousStateGround && isGrounded())
        {
            anim.SetTrigger("Land");
        }

        previousStateGround = isGrounded();
    }

   

    public void Jump()
    {
        // A jump needs ground or coyote time, and no jump within the last 0.3 s. It uses up the
        // coyote time.
        if (isGrounded() || coyote)
        {
            if (canJump)
            {
                anim.SetTrigger("Jump");
                coyote = false;
                rb.AddForce(Vector2.up * 1250f);
                StartCoroutine(JumpCooldown());
            }
        }
    }

    public void Liberate()
    {
        canGo = true;
    }

    /// <summary>
    /// Casts 0.15 units down from Pew against the Ground layer only.
    /// </summary>
    public bool isGrounded()
    {
        int layermask = LayerMask.GetMask("Ground");

        Debug.DrawRay(pew.position, Vector2.down, Color.red, 5);
        if (Physics2D.Raycast(pew.position, Vector2.down, 0.15f, layermask))
        {
            
           return true;
        }
        return false;
    }

    public Rigidbody2D GetRB2D()
    {
        return rb;
    }

    /// <summary>
    /// Acts only while canGo, so a second hit before respawn costs no extra life.
    /// </summary>
    public void Die()
    {
        if (canGo)
        {
            canGo = false;
            EasterRun_Manager.instance.LoseHealth();
        }
    }

    /// <summary>
    /// Position and camera are restored at once, but movement resumes only after one second.
    /// </summary>
    public void Respawn()
    {
        transform.position = startingPos;
        EasterRun_CameraFollow.instance.CanFollow(true);
        StartCoroutine(WaitToGo());
    }

    /// <summary>
    /// Clears running at the end so a later fall can start a new window.
    /// </summary>
    IEnumerator CoyoteTime()
    {
        coyote = true;
        for (float i = 0; i < 0.5f; i += 0.1f)
        {
            yield return new WaitForSeconds(0.1f);
        }

        coyote = false;
        running = null;
    }

    IEnumerator JumpCooldown()
    {
        canJump = false;
        for (float i = 0; i < 0.3f; i += 0.1f)
        {
            yield return new WaitForSeconds(0.1f);
        }

        canJump = true;
    }

    IEnumerator WaitToGo()
    {
        yield return new WaitForSeconds(1);
        Liberate();
    }
}
