/*
 * Draggable answer choice for a quiz that shows one question at a time. SetupThis loads an
 * answer's text and correctness and clears isAnswered. The drag handlers lift the child text, move
 * it with the pointer and put it back under the choice. Once a drop target sets isAnswered, drags
 * are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


[System.Serializable]
public class A3LA_Answer
{
    public string answer;
    public bool isCorrect;

}
public class A3LA_AnswerDragger : MonoBehaviour, IBeginDragHandler,
    IDragHandler, IEndDragHandler
{
    public A3LA_Answer thisAnswer;
    public bool isAnswered = false;
    public Transform toMove;
    public Text thisText;

    private void Awake()
    {
        thisText = GetComponentInChildren<Text>();
        toMove = thisText.transform;

    }

    public void SetupThis(A3LA_Answer a)
    {
        // The Text is looked up again in case Awake has not set it yet.
        if(thisText == null)
        {
            thisText = GetComponentInChildren<Text>();

        }
        thisText.text = a.answer;
        thisAnswer = a;
        isAnswered = false;
        // Brings the text back from wherever the last drag left it, so each new question starts
        // with every choice in place.
        toMove.transform.parent = this.transform;
    }

    public void OnBeginDrag(PointerEventData data)
    {
        if (!isAnswered)
        {
            thisText.raycastTarget = false;
            // Going three levels up takes the text out of the choice and its container while it
            // moves.
            toMove.transform.parent = this.transform.parent.parent.parent;
        }
        
    }

    public void OnDrag(PointerEventData data)
    {
        if (!isAnswered)
        {
            Vector2 velocity = Vector2.zero;
            toMove.transform.position = Vector2.SmoothDamp(toMove.transform.position, data.position, ref velocity, 0.01f);
        }
        
    }

    public void OnEndDrag(PointerEventData data)
    {
        if (!isAnswered)
        {
            // Only unanswered choices are put back. An answered one leaves its text where it was
            // dropped.
            toMove.transform.parent = this.transform;
        }

    }
}
