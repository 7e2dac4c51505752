/*
 * Makes an answer label draggable: the label follows the pointer, and the drop target decides
 * whether the answer fits.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class A9GDrag : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public Text dragTxt;
    public CanvasGroup thisCG;
    public bool answered;

    public A9GAnswerClass thisAnswer;

    public void Awake() {
        dragTxt = GetComponentInChildren<Text>();
    }

    public void SetupThis(A9GAnswerClass receiveAnswer) {
        dragTxt = GetComponentInChildren<Text>();
        thisAnswer = receiveAnswer;
        dragTxt.text = thisAnswer.answer;
        answered = false;
    }

    public void OnDrag(PointerEventData data) {
        Vector2 velocity = Vector3.zero;
        dragTxt.transform.position = Vector2.SmoothDamp(dragTxt.transform.position, data.position, ref velocity, 0.015f);
    }

    public void OnBeginDrag(PointerEventData data) {
        // While dragging, the label is moved under the canvas and made non-raycastable, so the
        // drop slot under the pointer, not the label itself, receives the drop.
        dragTxt.transform.parent = GameObject.Find("CanvasA9").transform;
        dragTxt.raycastTarget = false;
    }

    public void OnEndDrag(PointerEventData data) {
        dragTxt.raycastTarget = true;
        // The event system sends OnDrop before OnEndDrag, so an answer placed by this drop already
        // has answered set and its label is emptied here.
        if (answered) {
            dragTxt.text = "";
        }
        dragTxt.transform.parent = transform;
    }
}
