/*
 * A blank that accepts a dragged answer only when the answer's order equals this blank's order. On
 * a match it plays sound 0, moves the answer's text under txtTransform, locks it with isAnswered
 * and tells LGB_QuestionManager. Any other answer plays sound 2 and is left to snap back on drag
 * end. The dragged object must carry an LGB_AnswerDragger.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class LGB_QuestionDropper : MonoBehaviour, IDropHandler
{
    public int order;
    public Transform txtTransform;
    public void OnDrop(PointerEventData data)
    {
        if(order == data.pointerDrag.GetComponent<LGB_AnswerDragger>().order)
        {
            LGB_SoundPlayer.instance.PlaySfx(0);
            data.pointerDrag.GetComponent<LGB_AnswerDragger>().ttTransform.parent = txtTransform;
            data.pointerDrag.GetComponent<LGB_AnswerDragger>().isAnswered = true;
            LGB_QuestionManager.instance.CheckAnswers(true);
        }
        else
        {
            LGB_SoundPlayer.instance.PlaySfx(2);
        }
    }
}
