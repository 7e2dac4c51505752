/*
 * A drop target that shows the current question image. When an answer label is dropped on it, it
 * checks the dragged answer, marks correct labels as answered and reports to the question manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[System.Serializable]
public class A11G6QuestionClass
{
    public string questionTitle;
    public Sprite questionImage;

    public List<A11G6AnswerClass> answers = new List<A11G6AnswerClass>();
}

public class A11G6Droper : MonoBehaviour, IDropHandler
{
    public A11G6QuestionClass thisQuestion;

    private Image thisImage;

    public void SetupThis(A11G6QuestionClass rQ)
    {
        thisImage = GetComponent<Image>();

        thisQuestion = rQ;
        thisImage.sprite = thisQuestion.questionImage;
    }

    public void OnDrop(PointerEventData data)
    {
        // pointerDrag is the object the drag began on, and it is expected to carry an
        // A11G6Dragger.
        A11G6Dragger drag = data.pointerDrag.GetComponent<A11G6Dragger>();

        if(drag.thisAnswer.isCorrect)
        {
            // This is set before the dragger's OnEndDrag runs, and that handler then shows the
            // correct text.
            drag.answered = true;
            A11G6QuestionManager.instance.CorrectAnswer();
        }
        else
        {
            A11G6QuestionManager.instance.WrongAnswer();
        }
    }
}
