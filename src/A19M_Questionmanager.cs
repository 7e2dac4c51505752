using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class A19M_Questionmanager : MonoBehaviour
{
    public static A19M_Questionmanager instance;
    public GameObject questionCG;
    public Text questionString;

    A19M_QuestionClass currentQuestion;
    int answeredQuestions = 0;

    Animator anim;

    /// <summary>
    /// GameControl.instance must already exist when this Awake runs.
    /// </summary>
    public void Awake()
    {
        anim = GetComponent<Animator>();
        instance = this;
        GameControl.instance.StartedGame();
    }

    public void ReceiveQuestion(A19M_QuestionClass q)
    {
        currentQuestion = q;
        questionString.text = currentQuestion.questionString;
        SetupButtons();
    }


    /// <summary>
    /// Answer i goes to the i-th button found under questionCG. There must be at least as many
    /// buttons as answers, and any extra buttons keep their earlier answer.
    /// </summary>
    public void SetupButtons()
    {
        List<A19M_AnswerButton> ab = new List<A19M_AnswerButton>();

        ab.AddRange(questionCG.GetComponentsInChildren<A19M_AnswerButton>());


        for (int i = 0; i < currentQuestion.answers.Count; i++)
        {
            ab[i].SetupThis(currentQuestion.answers[i]);
        }

        ShowQuestion();
    }

    public void ShowQuestion()
    {
        anim.SetTrigger("Show");
    }

    public void HideQuestion()
    {
        anim.SetTrigger("Hide");
    }

    public void CorrectAnswer()
    {
        A10D1AudioSystem.instance.Correct();
        anim.SetTrigger("Correct");
        HideQuestion();

        // Only correct answers count, and a wrong one leaves the question open. The game finishes
        // on the fifth correct answer.
        answeredQuestions++;

        if (answeredQuestions == 5)
        {
            GameControl.instance.FinishGame(false);
        }
    }

    public void WrongAnswer()
    {
        A10D1AudioSystem.instance.Wrong();
        anim.SetTrigger("Wrong");
    }
}
