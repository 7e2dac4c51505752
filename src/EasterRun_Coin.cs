/*
 * Collectible egg that picks a random sprite, reports pickup by the player, and can be restored to
 * its start pose when its chunk is reused.
 */
using System.Collections.Generic;
using UnityEngine;

public class EasterRun_Coin : MonoBehaviour
{
    Vector3 startingPos;
    SpriteRenderer rend;
    Animator anim;
    public List<Sprite> eggs = new List<Sprite>();
    public void Awake()
    {
        anim = GetComponent<Animator>();
        startingPos = transform.localPosition;
        rend = GetComponent<SpriteRenderer>();

        // Requires at least one sprite in eggs; the choice is made once at Awake, not on each
        // reset.
        rend.sprite = eggs[Random.Range(0, eggs.Count)];
    }

    public void Reset()
    {
        transform.localPosition = startingPos;
        anim.playbackTime = 0;
    }
    /// <summary>
    /// Hiding itself after scoring keeps it from scoring twice until ReactivateAll turns it back
    /// on.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == "Player")
        {
            EasterRun_Manager.instance.AddCoin(transform);
            gameObject.SetActive(false);
        }
    }
}
