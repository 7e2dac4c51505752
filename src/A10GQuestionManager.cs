/*
 * Holds the picture quiz data and steps through it. Each question sets its text, its image and one
 * answer per button. A correct pick plays the correct sound and animation, waits two seconds of
 * real time, then shows the next question or finishes the game. A wrong pick only plays feedback
 * and does not advance. Buttons call back through the static instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class A10GQuestionClass
{
    public string question;
    public Sprite qImage;
    public List<A10GAnswerClass> answers = new List<A10GAnswerClass>();
}

[System.Serializable]
public class A10GAnswerClass
{
    public string answer;
    public bool isCorrect;
}

public class A10GQuestionManager : MonoBehaviour
{
    public static A10GQuestionManager instance;

    public List<A10GQuestionClass> questions = new List<A10GQuestionClass>();
    public List<A10GAnswerButton> answerButtons = new List<A10GAnswerButton>();

    public Text questionText;
    public Image questionImage;

    private int currentIndex = 0;
    private Animator anim;

    private void Awake()
    {
        instance = this;
        anim = GetComponent<Animator>();

        SetupQuestion();
        GameControl.instance.StartedGame();
    }

    public void NextQuestion()
    {
        currentIndex++;
        SetupQuestion();
    }

    //Setups the canvas
    public void SetupQuestion()
    {
        questionText.text = questions[currentIndex].question;
        questionImage.sprite = questions[currentIndex].qImage;

        SetupAnswers();
    }

    //Setups the current questions answers
    public void SetupAnswers()
    {
        for(int i = 0; i < answerButtons.Count; i++)
        {
            // Answers are indexed by button position, so each question needs at least as many
            // answers as there are buttons.
            answerButtons[i].SetupThis(questions[currentIndex].answers[i]);
        }
    }

    //If the player gets it right
    public void CorrectAnswer()
    {
        A10D1AudioSystem.instance.Correct();
        anim.SetTrigger("Correct");
        StartCoroutine(WaitABit());
    }

    IEnumerator WaitABit()
    {
        // This is a realtime wait, so the delay runs even when the time scale is zero.
        yield return new WaitForSecondsRealtime(2f);

        // With three questions, indices 0 and 1 move on to the next question, and at index 2 the
        // game finishes.
        if (currentIndex < questions.Count - 1)
        {
            NextQuestion();
        }
        else
        {
            GameControl.instance.FinishGame(false);
        }
    }

    //if the player gets it wrong
    public void WrongAnswer()
    {
        // The player keeps choosing among the remaining buttons, because the wrong one was already
        // disabled on click.
        A10D1AudioSystem.instance.Wrong();
        anim.SetTrigger("Wrong");
    }
}
