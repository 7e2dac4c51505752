/*
 * Drag-and-drop answer tile for a UI matching game. While dragging, the child Text is lifted out
 * of the tile and follows the pointer. On release the text returns to the tile, unless a drop
 * target has marked the tile answered; then the text stays under that target and the tile is
 * disabled. Awake must run before SetupThis, because SetupThis writes to the Text found in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[System.Serializable]
public class A3FT_Answer
{
    public string answer;
}

public class A3FT_Dragger : MonoBehaviour, IBeginDragHandler, 
    IDragHandler, IEndDragHandler
{
    Text thisText;
    A3FT_Answer thisAnswer;
    public Transform toMove;
    public bool answered;
    public int index;
    private void Awake()
    {
        thisText = GetComponentInChildren<Text>();
        toMove = thisText.transform;

    }

    public void SetupThis(int rIndex, A3FT_Answer receivedA)
    {
        thisAnswer = receivedA;
        thisText.text = thisAnswer.answer;
        index = rIndex;

    }

    public void OnBeginDrag(PointerEventData data)
    {
        // With raycasts off, the dragged text no longer blocks the pointer, so the drop target
        // underneath can receive OnDrop.
        thisText.raycastTarget = false;

        // Reparenting to the grandparent means the text is no longer positioned relative to this
        // tile while it moves.
        toMove.parent = transform.parent.parent;
    }

    public void OnDrag(PointerEventData data)
    {
        // Velocity starts at zero on every call and the smooth time is 0.01 s, so the text
        // practically snaps to the pointer each drag event.
        Vector2 velocity = Vector2.zero;
        toMove.position = Vector2.SmoothDamp(toMove.position, data.position, ref velocity, 0.01f);
    }

    public void OnEndDrag(PointerEventData data)
    {
        // A matching target's OnDrop runs before OnEndDrag and sets answered. Without a match, the
        // text goes back under this tile.
        if(answered == false)
        {
            toMove.parent = this.transform;
        } else
        {
            toMove.localScale = new Vector3(0.9f, 0.9f, 0.9f);

            GetComponent<Image>().raycastTarget = false;
            gameObject.SetActive(false);
        }
    }
}
