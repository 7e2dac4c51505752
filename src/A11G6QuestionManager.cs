/*
 * Drives the drag-and-drop matching rounds. For each question it counts the correct answers, fills
 * the drag labels and the drop target, and waits until every correct answer has been dropped. It
 * then waits three seconds and moves to the next question, finishing the game after the last one.
 * Labels and the target reach it through the static instance, and nAnswers and nAnswered are reset
 * for each question.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class A11G6QuestionManager : MonoBehaviour
{
    public static A11G6QuestionManager instance;

    public List<A11G6QuestionClass> questions = new List<A11G6QuestionClass>();

    public A11G6Droper questionD;

    public Text questionText;
    public Transform answerOrganizer;

    private List<A11G6Dragger> answerDs = new List<A11G6Dragger>();

    private Coroutine running;
    private Animator anim;
    private int currentIndex = 0;

    private int nAnswers = 0;
    private int nAnswered = 0;

    public void Awake()
    {
        anim = GetComponent<Animator>();
        instance = this;

        // Drag labels are gathered once, by index, from the organizer's children.
        for (int i = 0; i < answerOrganizer.childCount; i++)
        {
            answerDs.Add(answerOrganizer.GetComponentsInChildren<A11G6Dragger>()[i]);
        }

        NextQuestion();

        GameControl.instance.StartedGame();
    }

    public void CorrectAnswer()
    {
        anim.SetTrigger("Correct");
        A10D1AudioSystem.instance.Correct();
        nAnswered++;
        Debug.Log("Correct answers : " + nAnswered + ". Answers Remaining : " + nAnswers);

        // A question with two correct answers needs nAnswered to reach 2 before it advances.
        if (nAnswered == nAnswers)
        {
            // Any pending wait is stopped before a new one starts, so only one wait increments the
            // index.
            if (running == null)
            {
              running =  StartCoroutine(WaitToNext());
            }
            else
            {
                StopCoroutine(running);
                running = StartCoroutine(WaitToNext());
            }
        }
    }

    public void WrongAnswer()
    {
        anim.SetTrigger("Wrong");
        A10D1AudioSystem.instance.Wrong();
    }

    public void SetupAnswers()
    {
        // Answers fill labels by position, so a question must not have more answers than there are
        // labels. Extra labels keep their previous answer.
        for (int i = 0; i < questions[currentIndex].answers.Count; i++)
        {
            answerDs[i].SetupThis(questions[currentIndex].answers[i]);
        }
    }

    public void NextQuestion()
    {
        // After the last question's wait, currentIndex equals the question count, and the else
        // branch ends the game.
        if(currentIndex < questions.Count)
        {
            nAnswers = 0;
            nAnswered = 0;
            for (int i = 0; i < questions[currentIndex].answers.Count; i++)
            {
                if (questions[currentIndex].answers[i].isCorrect)
                {
                    nAnswers++;
                }
            }

            questionD.SetupThis(questions[currentIndex]);

            questionText.text = questions[currentIndex].questionTitle;

            SetupAnswers();
        }
        else
        {
            GameControl.instance.FinishGame(false);
        }
    }

    IEnumerator WaitToNext()
    {
        // The index moves before the delay, so currentIndex already points to the next question
        // while the current one is still on screen.
        currentIndex++;
        yield return new WaitForSecondsRealtime(3f);
        NextQuestion();
    }
}
