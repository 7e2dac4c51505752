using UnityEngine;
using UnityEngine.UI;

public class GameHangManRight : MonoBehaviour
{
    //Letter to check
    char charWaiting;
    //Is this the right letter?
    public bool isRight;

    //Waiting to letter
    public void SetStart(char chartoWait)
    {
        // Upper-cased so matching is case-insensitive.
        charWaiting = chartoWait;
        charWaiting = char.ToUpper(charWaiting);
        transform.Find("txtLetter").GetComponent<Text>().text = "";
        isRight = false;
    }
    //Check the char from the letters at left
    public bool CheckChar(char charToCheck)
    {
        charToCheck = char.ToUpper(charToCheck);
        // A filled slot refuses further matches, so a letter appearing twice needs two correct
        // tiles.
        if(!isRight)
        {
            if(charToCheck == charWaiting)
            {
                SetLetter();
                return true;
            }
        }
        return false;
    }
    //Te char match, set the letter here
    public void SetLetter()
    {
        transform.Find("txtLetter").GetComponent<Text>().text = charWaiting.ToString();
        isRight = true;
    }
}
