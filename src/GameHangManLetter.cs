/*
 * Hangman letter button that shows its letter in upper case and, when chosen, asks the
 * ControllerHangMan model whether the answer still needs it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameHangManLetter : MonoBehaviour
{
    char charThis;
    public void SetLetter(char let)
    {
        charThis = let;
        charThis = char.ToUpper(charThis);
        transform.Find("txtLetter").GetComponent<Text>().text = charThis.ToString();
    }
    public void ChooseLetter()
    {
        if(GameObject.Find("ControllerHangMan").GetComponent<GameHangManModel>().ChooseLetter(charThis))
        {
            // The empty placeholder takes this button's sibling index in allignQuest before the
            // button is destroyed.
            GameObject.Find("ControllerHangMan").GetComponent<GameHangManModel>().CreateSeparator(transform.GetSiblingIndex());
            Destroy(gameObject);
        }else
        {
            Destroy(transform.GetChild(0).gameObject);
            GetComponent<Image>().color = new Color(1,0.22f,0.28f,1);
        }
    }
}
