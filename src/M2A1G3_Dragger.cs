/*
 * Lets a player drag an answer label onto a drop target. While dragging, the child Text follows
 * the pointer and stops blocking raycasts, so the M2A1G3_Dropper under it receives the drop. Once
 * a dropper sets isAnswered, further drags do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

[System.Serializable]
public class M2A1G3_AnswerClass
{
    public string answerStr;
}

public class M2A1G3_Dragger : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public M2A1G3_AnswerClass thisAnswer;
    public Text thisTxt;
    public bool isAnswered;
    public Transform defaultParent;

    private void Awake()
    {
        // Setup reads thisTxt, so it must run after Awake.
        isAnswered = false;
        thisTxt = GetComponentInChildren<Text>();
    }

    public void Setup(M2A1G3_AnswerClass thisA)
    {
        thisAnswer = thisA;
        thisTxt.text = thisAnswer.answerStr;
    }

    public void OnDrag(PointerEventData data)
    {
        Vector2 velocity = Vector2.zero;
        if (!isAnswered)
        {
            // velocity starts at zero on every call, so each frame is a fresh smoothing step
            // toward the pointer with a 0.015 s smooth time.
            thisTxt.transform.position = Vector2.SmoothDamp(thisTxt.transform.position, data.position, ref velocity, 0.015f);
        }
    }

    public void OnBeginDrag(PointerEventData data)
    {
        if (!isAnswered)
        {
            thisTxt.raycastTarget = false;
            // Moves the text out from under this object while dragging; OnEndDrag always puts it
            // back, even once the label is answered.
            thisTxt.transform.parent = defaultParent;
        }
    }

    public void OnEndDrag(PointerEventData data)
    {
        thisTxt.transform.parent = this.transform;
        if (!isAnswered)
        {
            thisTxt.raycastTarget = true;
        }
    }
}
