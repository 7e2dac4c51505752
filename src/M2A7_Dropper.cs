/*
 * Drop target that shows a question image. When an M2A7_Dragger is dropped on it, the dragger's
 * answer object is compared with this question's answer. On a match it marks the dragger answered,
 * types the answer in letter by letter, notifies the manager and plays the Correct animation. Any
 * other M2A7_Dragger is reported as wrong.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class M2A7_Dropper : MonoBehaviour, IDropHandler
{
    public Image thisImg;
    public Text thisTxt;
    private M2A7_AnswerClass thisAnswer;

    private Animator thisAnim;

    public void SetupThis(M2A7_QuestionClass receivedQ)
    {
        // The Animator is fetched here rather than in Awake, so SetupThis must run before any
        // drop.
        thisAnim = GetComponent<Animator>();
        thisImg.sprite = receivedQ.questionSprite;
        thisAnswer = receivedQ.answer;
    }

    public void OnDrop(PointerEventData data)
    {
        // Objects dropped without an M2A7_Dragger component are ignored.
        if (data.pointerDrag.GetComponent<M2A7_Dragger>())
        {
            M2A7_Dragger checkThis = data.pointerDrag.GetComponent<M2A7_Dragger>();
            // Compares references, not text: a drop matches only when the dragger holds the same
            // M2A7_AnswerClass instance given to this dropper.
            if (checkThis.thisAnswer == thisAnswer)
            {
                // Setting isAnswered before the drag ends lets the dragger blank its own text in
                // OnEndDrag.
                checkThis.isAnswered = true;
                StartCoroutine(WriteDown());
                M2A7_QuestionManager.instance.Correct();
                thisAnim.SetTrigger("Correct");
            } else
            {
                M2A7_QuestionManager.instance.Wrong();
            }
        }
    }

    /// <summary>
    /// Appends one character every 0.05 seconds, so a 6-letter answer takes about 0.3 seconds. It
    /// appends to whatever thisTxt already holds.
    /// </summary>
    IEnumerator WriteDown()
    {
        for(int i = 0; i < thisAnswer.answer.Length; i ++)
        {
            thisTxt.text += thisAnswer.answer[i];
            yield return new WaitForSeconds(0.05f);
        }
        yield break;
    }
}
