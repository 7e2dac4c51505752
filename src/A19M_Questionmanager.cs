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
    bool answered;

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
        answered = false;
        questionString.text = currentQuestion.questionString;
        SetupButtons();
    }


    /// <summary>
    /// Answer i goes to the i-th button found under questionCG. There must be at least as many
    /// buttons as answers, and any extra buttons are hidden.
    /// </summary>
    public void SetupButtons()
    {
        List<A19M_AnswerButton> ab = new List<A19M_AnswerButton>();

        ab.AddRange(questionCG.GetComponentsInChildren<A19M_AnswerButton>(true));


        for (int i = 0; i < currentQuestion.answers.Count; i++)
        {
            ab[i].gameObject.SetActive(true);
            ab[i].SetupThis(currentQuestion.answers[i]);
        }
        for (int i = currentQuestion.answers.Count; i < ab.Count; i++)
        {
            ab[i].gameObject.SetActive(false);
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
        if (answered)
        {
            return;
        }
        answered = true;
        A10D1AudioSystem.instance.Correct();
        anim.SetTrigger("Correct");
        HideQuestion();

        // Only the first correct answer to each question counts, and a wrong one leaves the
        // question open. The game finishes on the fifth correct answer.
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
