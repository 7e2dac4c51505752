/*
 * A draggable answer label for the picture-matching game. SetupThis gives it an answer. While it
 * is dragged its text follows the pointer, then it snaps back into its holder. The drop target
 * marks it answered when the answer is correct.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[System.Serializable]
public class A11G6AnswerClass
{
    public string answerText;
    public bool isCorrect;
}

public class A11G6Dragger : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public Text thisText;
    public A11G6AnswerClass thisAnswer;
    public bool answered;

    private Vector3 speed = Vector3.zero;

    private void Awake()
    {
        thisText = GetComponentInChildren<Text>();
    }

    public void SetupThis(A11G6AnswerClass rAnswer)
    {
        thisText = GetComponentInChildren<Text>();

        thisAnswer = rAnswer;
        thisText.text = thisAnswer.answerText;
        // The raycast target must be back on so the label can be picked up again for a new
        // question.
        thisText.raycastTarget = true;

        answered = false;
    }

    public void OnBeginDrag(PointerEventData data)
    {
        // With raycasts off during the drag, the pointer reaches the drop target underneath, so
        // its OnDrop fires.
        thisText.raycastTarget = false;
    }

    public void OnDrag(PointerEventData data)
    {
        // SmoothDamp with a 0.015 second smoothing time eases the text toward the pointer. speed
        // is a field, so the velocity carries over between drag frames.
        thisText.transform.position = Vector3.SmoothDamp(thisText.transform.position, data.position, ref speed, 0.015f);
    }

    public void OnEndDrag(PointerEventData data)
    {
        // answered is set by the target's OnDrop, which the event system runs before OnEndDrag. A
        // correct label therefore stays non-clickable until SetupThis gives it the next answer.
        if(answered)
        {
            thisText.text = "Correct!";
        }
        else
        {
            thisText.raycastTarget = true;
        }
        // Reparenting and zeroing the local position puts the text back in the centre of its
        // holder.
        thisText.transform.SetParent(this.transform);
        thisText.transform.localPosition = Vector3.zero;
    }
}
