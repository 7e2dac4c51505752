/*
 * Snaps any UI object dropped on this slot to the anchored position of the serialized _transform.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemSlot : MonoBehaviour, IDropHandler
{
    [SerializeField]
    RectTransform _transform;
    public void OnDrop(PointerEventData eventData)
    {
        eventData.pointerDrag.GetComponent<RectTransform>().anchoredPosition
            = _transform.anchoredPosition;
        Debug.Log("Conected");
    }
}
