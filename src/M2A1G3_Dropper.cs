/*
 * Drop target for one question. Setup copies the question text and its accepted answers. OnDrop
 * compares the dropped M2A1G3_Dragger's answer string with each accepted one. On a match it locks
 * the dragger, moves its text into this slot, shows the tick and adds to the manager's count. A
 * drop with no match plays the wrong sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections.Generic;
public class M2A1G3_Dropper : MonoBehaviour, IDropHandler
{
    public string thisQuestion;
    public List<M2A1G3_AnswerClass> correctAnswer = new List<M2A1G3_AnswerClass>();
    public GameObject greenTick;
    Text thisText;

    private void Awake()
    {
        thisText = GetComponentInChildren<Text>();
    }

    public void Setup(M2A1G3_QuestionClass thisQ)
    {
        thisQuestion = thisQ.questionString;
        // The list is shared with the question object, not copied.
        correctAnswer = thisQ.thisAnswer;
        if (!thisText)
        {
            thisText = GetComponentInChildren<Text>();
        }
        thisText.text = thisQuestion;
    }

    public void OnDrop(PointerEventData data)
    {
        if (data.pointerDrag.GetComponent<M2A1G3_Dragger>())
        {
            M2A1G3_Dragger thisDragger = data.pointerDrag.GetComponent<M2A1G3_Dragger>();
            // The loop does not stop at a match, so an answer listed twice calls AddtoCount twice.
            for (int i = 0; i < correctAnswer.Count; i++)
            {
                if (thisDragger.thisAnswer.answerStr == correctAnswer[i].answerStr)
                {
                    Debug.Log("Correct!");
                    thisDragger.isAnswered = true;
                    thisDragger.thisTxt.text = "";
                    // For example, answer "red" and question "apple" show "red apple".
                    thisText.text = (thisDragger.thisAnswer.answerStr + " " + thisQuestion);
                    greenTick.SetActive(true);
                    M2A1G3_QuestionManager.instance.AddtoCount();
                }
                else
                {
                    Debug.Log(thisDragger.thisAnswer.answerStr + " Not = " + correctAnswer[i].answerStr);
                }
            }

            // A dragger answered by an earlier drop also skips this, because isAnswered stays set.
            if (!thisDragger.isAnswered)
            {
                A10D1AudioSystem.instance.Wrong();
            }
        }
    }
}
