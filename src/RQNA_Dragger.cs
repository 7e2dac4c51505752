/*
 * Draggable answer label for the matching lesson. Its text follows the pointer while dragged, and
 * its index names the question it belongs to.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class RQNA_Dragger : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public RQNA_AnswerClass thisAnswer;

    Text thisTxt;

    public bool isAnswered;

    public Transform defaultParent;

    public int index;

    Animator anim;


    private void Awake()
    {
        isAnswered = false;
        thisTxt = GetComponentInChildren<Text>();
        anim = GetComponent<Animator>();
        defaultParent = GameObject.Find("GameCanvas").transform;
    }

    public void Setup(RQNA_AnswerClass thisA, int ind)
    {
        thisAnswer = thisA;
        thisTxt.text = thisAnswer.answerStr;
        index = ind;
    }

    public void OnDrag(PointerEventData data)
    {
        // Velocity starts at zero on every call, so SmoothDamp with 0.015 s gives a quick ease
        // toward the pointer on each drag event.
        Vector2 velocity = Vector2.zero;
        if (!isAnswered)
        {
            thisTxt.transform.position = Vector2.SmoothDamp(thisTxt.transform.position, data.position, ref velocity, 0.015f);
        }
    }

    public void OnBeginDrag(PointerEventData data)
    {
        anim.SetBool("Dragging", true);
        if (!isAnswered)
        {
            // Turning off raycasts on the text and lifting it onto GameCanvas lets the target
            // under the pointer receive OnDrop, instead of the dragged text itself.
            thisTxt.raycastTarget = false;
            thisTxt.transform.parent = defaultParent;
        }
    }

    public void OnEndDrag(PointerEventData data)
    {
        // The text goes back under this object whatever the result. An answered label is then
        // blanked, because its answer is now shown on the target.
        thisTxt.transform.parent = transform;
        if (!isAnswered)
        {
            thisTxt.raycastTarget = true;
            anim.SetBool("Dragging", false);
        }else
        {
            thisTxt.text = "";
        }
    }
}
