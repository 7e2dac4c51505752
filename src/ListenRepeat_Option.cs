/*
 * One option in a listen-repeat dialog. It shows a character sprite, switches its label between
 * "Listen" and "Repeat", and asks the parent CreateDialog to play its audio.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListenRepeat_Option : MonoBehaviour {
    public int index;
    public Image imgButton;
    public Image character;
    public Text txtRepeat;

    public void SetImgCharacter(Sprite spr)
    {
        character.sprite = spr;
    }

    public void EndListen()
    {
        GetComponent<Animator>().SetBool("listen", false);
    }

    public void RepeatTxt()
    {
        txtRepeat.text = "Repeat";
    }

    /// <summary>
    /// Passes itself to the nearest CreateDialog among its parents, which plays the audio.
    /// </summary>
    public void ListenToThis()
    {
        txtRepeat.text = "Listen";
        //playAudio
        StartCoroutine(GetComponentInParent<CreateDialog>().ReproduzirAudio(this));
    }
}
