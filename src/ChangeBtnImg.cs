/*
 * Swaps the attached Image between two sprites on each changeSprite call, using bolpause to
 * remember which one was set last; Start must run first to cache the Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeBtnImg : MonoBehaviour
{
    Image img;
    public Sprite pause, unpause;
    public bool bolpause;

    void Start()
    {
        img = GetComponent<Image>();
    }

    public void changeSprite()
    {
        if(bolpause)
        {
            img.sprite = unpause;
            bolpause = false;
        }
        else
        {
            img.sprite = pause;
            bolpause = true;
        }
    }

}
