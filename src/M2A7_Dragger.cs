using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class M2A7_Dragger : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public bool isAnswered;
    public M2A7_AnswerClass thisAnswer;
    /// <summary>
    /// SmoothDamp velocity state. It carries over between drag events and between drags.
    /// </summary>
    private Vector3 reference = Vector3.zero;

    private Text thisText;


    public void Awake()
    {
        thisText = GetComponentInChildren<Text>();
    }

    public void SetupThis(M2A7_AnswerClass receivedA)
    {
        thisAnswer = receivedA;
        thisText.text = thisAnswer.answer;
    }

    //Disable raycast on object, transform into child of canvas
    public void OnBeginDrag(PointerEventData data)
    {
        // With raycasts off, the drop slot under the pointer receives the drop. The canvas parent
        // draws the text above other items.
        thisText.raycastTarget = false;
        thisText.transform.parent = GameObject.Find("GameCanvas").transform;
    }

    //Move object around important childs smoothly
    public void OnDrag(PointerEventData data)
    {
        // A smoothing time of 0.02 seconds makes the text follow almost immediately.
        thisText.transform.position = Vector3.SmoothDamp(thisText.transform.position, data.position, ref reference, 0.02f);
    }

    //When not dragging anymore, if answered clear text, else enable raycast
    public void OnEndDrag(PointerEventData data)
    {
        thisText.transform.parent = transform;
        thisText.transform.localPosition = Vector3.zero;
        if (isAnswered)
        {
            thisText.text = "";
        } else
        {
            thisText.raycastTarget = true;
        }
    }
}
