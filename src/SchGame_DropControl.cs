/*
 * Turns a weekday panel into a drop slot that accepts one class label. On the first drop it claims
 * the dragged SchGame_DragControl and moves its resting point to the InLine child. It then parents
 * the label under the panel, records its className on the matching day of SchGame_Speach and
 * refreshes the sentence.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SchGame_DropControl : MonoBehaviour, IDropHandler
{
    public Color thisColor;
    private bool haveSet;
    public int indexDay;
    void Start()
    {
        transform.Find("NameDay").GetComponentInChildren<Image>().color = thisColor;
        transform.Find("Outline").GetComponentInChildren<Image>().color = thisColor;
    }

    public void OnDrop(PointerEventData data)
    {
        if (!haveSet)
        {
            SchGame_DragControl cnt = data.pointerDrag.GetComponent<SchGame_DragControl>();
            cnt.startingPos = transform.Find("InLine").position;
            cnt.havebeenSet = true;
            haveSet = true;
            cnt.transform.parent = transform;
            cnt.transform.SetSiblingIndex(2);
            cnt.GetComponent<RectTransform>().sizeDelta = new Vector2(250, 55);
            SchGame_Speach sch = SchGame_Speach.instance;
            // indexDay 0 to 4 maps Monday to Friday; any other value records nothing but still
            // refreshes the text.
            switch (indexDay)
            {
                case 0:
                    sch.monday = cnt.className;
                    break;
                case 1:
                    sch.tuesday = cnt.className;
                    break;
                case 2:
                    sch.wednesday = cnt.className;
                    break;
                case 3:
                    sch.thursday = cnt.className;
                    break;
                case 4:
                    sch.friday = cnt.className;
                    break;
            }
            sch.RefreshText();
        }
    }
}
