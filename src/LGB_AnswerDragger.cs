/*
 * Lets an answer's Text be dragged across the canvas named "Canvas - LGB". On drag start the Text
 * is moved under that canvas and stops being a raycast target, so the blank under the pointer
 * receives OnDrop. On drag end it returns to this object at local origin. OnDrop runs before
 * OnEndDrag, so once LGB_QuestionDropper sets isAnswered the end handler skips and the text stays
 * where the dropper put it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LGB_AnswerDragger : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public int order;
    Text thisText;
    public Transform ttTransform;
    Transform canvasTranform;

    public bool isAnswered;

    Vector3 speed = Vector3.zero;

    void Awake()
    {
        canvasTranform = GameObject.Find("Canvas - LGB").transform;
        thisText = GetComponentInChildren<Text>();
        ttTransform = thisText.transform;
    }

    /// <summary>
    /// o is the blank number this answer fits, and only a dropper with the same order accepts it.
    /// </summary>
    public void SetupThis(int o, string s)
    {
        thisText.text = s;
        order = o;
    }

    public void OnDrag(PointerEventData data)
    {
        if (!this.isAnswered)
        {
            // speed carries the damping velocity between calls, with 0.05 s smoothing.
            ttTransform.position = Vector3.SmoothDamp(ttTransform.position, data.position, ref this.speed, 0.05f);
 
        }
    }

    public void OnBeginDrag(PointerEventData data)
    {
        if (!this.isAnswered)
        {
            thisText.raycastTarget = false;
            ttTransform.parent = canvasTranform;

        }        
    }
    /// <summary>
    /// If the drop missed or was rejected, isAnswered is still false and the text snaps back to its
    /// own chip.
    /// </summary>
    public void OnEndDrag(PointerEventData data)
    {
        if (!this.isAnswered)
        {
            thisText.raycastTarget = true;
            ttTransform.SetParent(this.transform);
            ttTransform.localPosition = new Vector3(0, 0, 0);

        }
    }
}
