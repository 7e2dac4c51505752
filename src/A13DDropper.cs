/*
 * A slot in the ordering game. It accepts a dropped word only when the word's position equals this
 * slot's index; it then shows the word itself and tells the manager. Any other drop is reported as
 * wrong.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class A13DDropper : MonoBehaviour, IDropHandler
{
    public int thisIndex;

    private Text thisText;

    public void SetupThis(int index)
    {
        thisIndex = index;
    }

    public void OnDrop(PointerEventData data)
    {
        if(data.pointerDrag.GetComponent<A13DDragger>().thisAnswer.position == thisIndex)
        {
            thisText = GetComponent<Text>();


            thisText.text = data.pointerDrag.GetComponent<A13DDragger>().thisAnswer.answerStr;
            // This is set before the dragger's OnEndDrag runs, so that handler clears the word
            // from its holder.
            data.pointerDrag.GetComponent<A13DDragger>().isAnswered = true;
            A13DQuestionManager.instance.CorrectAnswer();
        }
        else
        {
            A13DQuestionManager.instance.WrongAnswer();
        }
    }
}
