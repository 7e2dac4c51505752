/*
 * Runs a timed picture quiz. Awake resets the static flags and ControllerQuestions.ended, finds
 * the button container and the "Counter" TimerScript, shows the first question and starts Routine.
 * Routine polls every 0.1 s of real time: it ends the game as lost when the timer reaches 0, or
 * pauses the timer once finishedGame is set. ButtonBehaviour calls ReceiveAnswer. A right answer
 * animates and swaps to the next question after 2.25 s, while the last one wins instead, and wrong
 * answers are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestionManager : MonoBehaviour
{
    public static bool finishedGame;
    public static bool failedGame;
    public List<Question> questions;
    public static QuestionManager instance;
    Question currentQuestion;
    public Image questionImage;
    int nextQuestion;
    Animator anim;
    public List<GameObject> buttons;
    TimerScript timer;
    CanvasGroup buttonContainer;
    private void Awake()
    {
        finishedGame = false;
        failedGame = false;
        ControllerQuestions.ended = false;
        GameControl.instance.StartedGame();
        buttonContainer = GameObject.Find("ButtonContainer").GetComponent<CanvasGroup>();
        timer = GameObject.Find("Counter").GetComponent<TimerScript>();
        instance = this;
        anim = GetComponent<Animator>();
        nextQuestion = 0;
        UpdateQuestion();
        StartCoroutine(Routine());
    }

    IEnumerator Routine()
    {
        while (true)
        {
            if (!finishedGame)
            {
                if (timer.limitTime <= 0)
                {
                    failedGame = true;
                    GameObject.Find("GameOverPanel").GetComponent<Animator>().SetBool("done", true);
                    Lost();
                    break;
                }
            }
            else
            {
                timer.PauseTimer(true);
                break;
            }
            yield return new WaitForSecondsRealtime(.1f);
        }
    }

    private void win()
    {
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }
    private void Lost()
    {
        GameObject.Find("GameControl").GetComponent<GameControl>().failedGame = true;
    }

    /// <summary>
    /// After this, nextQuestion points one past the shown question, which is why Answered compares
    /// it with Count. With 5 questions, answering the fifth finds nextQuestion at 5 and wins.
    /// </summary>
    public void UpdateQuestion()
    {
        currentQuestion = questions[nextQuestion];
        questionImage.sprite = currentQuestion.thisQuestionSprite;
        UpdateButtons();
        nextQuestion++;
    }

    public void Answered()
    {
        if (nextQuestion < questions.Count)
        {
            anim.SetBool("Answered", true);
            StartCoroutine(WaitToChange());
            DeactivateButtons();
        }
        else
        {
            win();
            anim.SetBool("Finished", true);
            finishedGame = true;
        }
    }

    /// <summary>
    /// Waits 1 s with "Answered" set, then 1.25 s more before the swap, all in real time.
    /// buttonContainer stays non-interactable meanwhile, so no second answer arrives.
    /// </summary>
    IEnumerator WaitToChange()
    {
        yield return new WaitForSecondsRealtime(1f);
        anim.SetBool("Answered", false);
        yield return new WaitForSecondsRealtime(1.25f);
        UpdateQuestion();
        ActivateButtons();
    }

    public void ReceiveAnswer(int i)
    {
        if (i == currentQuestion.correctAnswer)
        {
            Answered();
        }
    }

    /// <summary>
    /// buttons[i] gets index i and answers[i], so answers needs at least as many entries as there
    /// are buttons.
    /// </summary>
    private void UpdateButtons()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].GetComponent<ButtonBehaviour>().Setup(i, currentQuestion.answers[i]);
        }
    }
    void DeactivateButtons()
    {
        buttonContainer.interactable = false;
    }
    void ActivateButtons()
    {
        buttonContainer.interactable = true;
    }
}
