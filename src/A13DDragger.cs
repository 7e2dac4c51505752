/*
 * A draggable answer word for the ordering game. It holds an answer and the slot position that
 * answer belongs in. During a drag its text follows the pointer on the game canvas. If a matching
 * slot has marked it answered, its text is cleared when the drag ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[System.Serializable]
public class A13DAnswerClass
{
    public string answerStr;
    public int position;
}

public class A13DDragger : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    public A13DAnswerClass thisAnswer;
    public bool isAnswered = false;
    private Text thisText;

    public void SetupThis(A13DAnswerClass rAnswer)
    {
        thisAnswer = rAnswer;

        if (!thisText)
        {
            thisText = GetComponentInChildren<Text>();
        }

        thisText.text = thisAnswer.answerStr;
    }

    public void OnBeginDrag(PointerEventData data)
    {
        thisText.raycastTarget = false;
        // Raycasts are turned off so the slot under the pointer gets the drop. The text is moved
        // under the object named "Game Canvas" while it is dragged.
        thisText.transform.parent = GameObject.Find("Game Canvas").transform;
    }

    public void OnDrag(PointerEventData data)
    {
        // speed starts at zero each frame, so SmoothDamp carries no velocity from earlier frames.
        // The 0.005 second smoothing time keeps the text close to the pointer.
        Vector3 speed = Vector3.zero;
        thisText.transform.position = Vector3.SmoothDamp(thisText.transform.position, data.position, ref speed, 0.005f);
    }

    public void OnEndDrag(PointerEventData data)
    {
        thisText.transform.parent = this.transform;
        if (!isAnswered)
        {
            thisText.raycastTarget = true;
        }
        else
        {
            // An answered word leaves its holder empty, because its text now shows in the slot.
            thisText.text = "";
        }
    }
}
