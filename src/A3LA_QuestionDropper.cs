/*
 * Drop target that shows the current question's sprite. When an unanswered choice marked correct
 * is dropped here, it tells the question manager and marks that choice answered. Wrong choices are
 * ignored and go back on end of drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class A3LA_QuestionDropper : MonoBehaviour, IDropHandler
{
    public string questionName;
    A3LA_QuestionManager questionM;
    public Image thisImage;
    public int index;


    private void Awake()
    {
        questionM = GameObject.Find("QuestionManager").GetComponent<A3LA_QuestionManager>();
    }

    public void SetupThis(A3LA_Question q)
    {
        thisImage = GetComponent<Image>();
        thisImage.sprite = q.sprite;
        questionName = q.name;
    }
    public void OnDrop(PointerEventData data)
    {
        A3LA_AnswerDragger dragger = data.pointerDrag.GetComponent<A3LA_AnswerDragger>();
        // The isAnswered check keeps the same choice from scoring twice.
        if (dragger.thisAnswer.isCorrect && dragger.isAnswered == false)
        {
            // CorrectAnswer sets up the next question only after a delay. The isAnswered flag set
            // next therefore holds until SetupThis clears it.
            GameObject.Find("QuestionManager").GetComponent<A3LA_QuestionManager>().CorrectAnswer();
            dragger.isAnswered = true;
            
        }
    }

    public void Bye()
    {
        thisImage.color = Color.clear;
    }
}
