/*
 * One card in the memory game. A click is passed to MemoryManager only while it allows play, and
 * the card's Animator shows flip, unflip and removal. id records which memory entry the card
 * belongs to, so an entry's image card and answer card share the same id.
 */
using UnityEngine;
using UnityEngine.UI;

public class MemoryButtonBehaviour : MonoBehaviour
{
    Button thisBtn;
    public int id;

    public Sprite thisSprite;
    Animator anim;
    private void Awake()
    {
        anim = GetComponent<Animator>();
        thisBtn = GetComponent<Button>();
        thisBtn.onClick.AddListener(ResolveClick);
    }

    void ResolveClick()
    {
        if (MemoryManager.instance.canPlay)
        {
            // CompareButtons runs first, so any DoFlip it calls sets Unflip before this Flip
            // trigger is set.
            MemoryManager.instance.CompareButtons(this);
            anim.SetTrigger("Flip");
        }
    }

    public void SetupButton(int i, Sprite s = null, string t = "")
    {
        // For a text-only card, the second Image found in hierarchy order is made fully
        // transparent and only the text shows.
        if (s == null)
        {
            thisBtn.GetComponentInChildren<Text>().text = t;
            Color tempColor = thisBtn.GetComponentsInChildren<Image>()[1].color;
            tempColor.a = 0;
            thisBtn.GetComponentsInChildren<Image>()[1].color = tempColor;
        }
        else
        {
            thisBtn.GetComponentsInChildren<Image>()[1].sprite = s;
            thisBtn.GetComponentsInChildren<Image>()[1].preserveAspect = true;
            thisBtn.GetComponentsInChildren<Image>()[1].color = Color.white;
            thisBtn.GetComponentInChildren<Text>().text = t;
        }
        id = i;
    }

    public void DoDeactivate()
    {
        anim.SetTrigger("Bye");
        // Clicks stop once a matched pair is removed.
        thisBtn.interactable = false;
    }

    public void DoFlip()
    {
        anim.SetTrigger("Unflip");
    }
}
