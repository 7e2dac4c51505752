/*
 * Acts as a UI drop slot: whatever is dropped on it is snapped to the anchored position of
 * _transform.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemSlotMaterials : MonoBehaviour, IDropHandler
{
    [SerializeField]
    private RectTransform _transform;

    public void OnDrop (PointerEventData eventData)
    {
        eventData.pointerDrag.GetComponent<RectTransform>().anchoredPosition = _transform.anchoredPosition;
        Debug.Log("Conected");
    }
}
