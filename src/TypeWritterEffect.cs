using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TypeWritterEffect : MonoBehaviour
{
    //Writes text like typing one letter at a time
    public Text txt;
    
    private string story; 

    void Awake()
    {
        //Reset text
        story = txt.text;
        // The text is stored and then blanked in Awake so it is never seen before PlayWriting.
        txt.text = "";
    }

    //Start writing
    public void PlayWriting()
    {
        // Every call starts another coroutine that appends to the same text.
        StartCoroutine("PlayText");
    }
    IEnumerator PlayText()
    {
        //Loop a string and wait for a moment between letters
        foreach (char letter in story.ToCharArray())
        {
            txt.text += letter;
            // 0.125 s per character, or 8 per second: 40 characters take 5 s.
            yield return new WaitForSeconds(0.125f);
        }
    }
}
