/*
 * Jump button that jumps on click and tracks press and release with a short timed coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EasterRun_JumpBtn : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    Image thisImg;
    Coroutine running;

    Rigidbody2D pRB;

    bool doBreak;

    public void Awake()
    {
        thisImg = GetComponent<Image>();
    }

    /// <summary>
    /// A full click calls Jump; the player decides whether the jump is allowed.
    /// </summary>
    public void OnPointerClick(PointerEventData data)
    {
        EasterRun_Player.instance.Jump();
    }

    /// <summary>
    /// The player's Rigidbody2D is fetched lazily on the first press; the coroutine starts only
    /// while running is null.
    /// </summary>
    public void OnPointerDown(PointerEventData data)
    {
        if (!pRB)
        {
            pRB = EasterRun_Player.instance.GetRB2D();
        }

        if (running == null)
        {
            running = StartCoroutine(SuperJump());
        }


    }
    /// <summary>
    /// Release only raises doBreak when a coroutine was started.
    /// </summary>
    public void OnPointerUp(PointerEventData data)
    {
        if(running != null && !doBreak)
        {
            doBreak = true;
        }
    }

    /// <summary>
    /// Waits 0.1 s once and exits early if doBreak was set in the meantime.
    /// </summary>
    IEnumerator SuperJump()
    {
        for (int i = 0; i < 1; i++)
        {
            yield return new WaitForSeconds(0.1f);
            if (doBreak)
                break;
        }
    }
}
