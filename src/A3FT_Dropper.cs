/*
 * Drop target for family-tree answers. A tile whose index equals this target's index is accepted:
 * its text is reparented here and the question manager counts one more answer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class A3FT_Dropper : MonoBehaviour, IDropHandler{
    public A3FT_Question thisQuestion;    
    public int index;

    public void SetupThis(int receivedIndex, A3FT_Question receivedQ)
    {
        thisQuestion = receivedQ;
        index = receivedIndex;
    }

    public void OnDrop(PointerEventData data)
    {

        A3FT_Dragger dragger = data.pointerDrag.GetComponent<A3FT_Dragger>();
        // On a mismatch, answered stays false, so the tile's OnEndDrag returns its text.
        if(dragger.index == index)
        {
            dragger.answered = true;
            dragger.toMove.parent = this.transform;
            GameObject.Find("QuestionManager").GetComponent<A3FT_QuestionManager>().AddToAnswered();
        }
    }

}
