/*
 * Sentence fragment that the player either drags or clicks. In gameMode 0 the text child is
 * dragged to UntangleDrop; in gameMode 1 a click goes straight to UntangleDrop.TestAnswer. While
 * dragging, the text is reparented to the canvas with raycasts off so the drop target under the
 * pointer receives the drop. On release it returns to this object, and it is blanked if the drop
 * marked it answered.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UntangleDrag : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerClickHandler
{
    public Text thisTxt;
    public Transform canvasParent;
    public UntangleQuestion.UntangleAnswer thisAnswer;
    public bool isAnswered;
    private int gameMode;

    public void Awake()
    {
        // The canvas is found by the object name GameCanvas.
        canvasParent = GameObject.Find("GameCanvas").transform;
    }

    /// <summary>
    /// gM defaults to 0, the drag mode.
    /// </summary>
    public void SetupAnswer(UntangleQuestion.UntangleAnswer a, int gM = 0)
    {
        thisAnswer = a;
        gameMode = gM;

        thisTxt.text = thisAnswer.answer;
        // Re-enables raycasts in case this object showed an answered fragment before.
        thisTxt.raycastTarget = true;
    }

    public void OnPointerClick(PointerEventData data)
    {
        if (gameMode == 1)
        {
            // Only an accepted click blanks and disables the fragment; a rejected one leaves it
            // for another try.
            if (UntangleDrop.instance.TestAnswer(this))
            {
                thisTxt.text = "";
                thisTxt.raycastTarget = false;
            }
        }
    }

    public void OnBeginDrag(PointerEventData data)
    {
        if (gameMode == 0)
        {
            // Answered fragments cannot be dragged again.
            if (!isAnswered)
            {
                thisTxt.raycastTarget = false;
                thisTxt.transform.parent = canvasParent;
            }
        }
    }

    public void OnDrag(PointerEventData data)
    {
        if (gameMode == 0)
        {
            if (!isAnswered)
                thisTxt.transform.position = Vector3.Lerp(thisTxt.transform.position, data.position, 0.15f);
        }
    }

    public void OnEndDrag(PointerEventData data)
    {
        if (gameMode == 0)
        {
            if (isAnswered)
            {
                thisTxt.text = "";
            }
            else
            {
                thisTxt.raycastTarget = true;
            }
            // The text returns to this object and is recentred whether or not the drop was
            // accepted.
            thisTxt.transform.parent = transform;
            thisTxt.transform.localPosition = Vector3.zero;
        }
    }
}
