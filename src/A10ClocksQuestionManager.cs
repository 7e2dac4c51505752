/*
 * Runs the clock quiz through the static instance. ConfirmCorrect checks the player's digits
 * against the current question. A match triggers the Correct animation, shows the time and starts
 * a two-second wait, and answers during that wait are ignored. After the wait, the next question's
 * hands replace the current ones on the top clock and the player's digits reset. After the last
 * question, GameControl is told the game finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class A10ClocksQuestionManager : MonoBehaviour
{
    public static A10ClocksQuestionManager instance;


    public List<A10ClocksQuestionClass> questions = new List<A10ClocksQuestionClass>();

    public int currentIndex;

    public Transform topClock;

    Animator anim;

    public UnityEngine.UI.Text transitionText;

    GameControl jooj;

    bool waiting;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        instance = this;
        jooj = GameObject.Find("GameControl").GetComponent<GameControl>();
        jooj.ended = false;
        jooj.finishedGame = false;
        jooj.failedGame = false;
    }

    public void ConfirmCorrect(List<int> compareTo)
    {
        if (waiting)
        {
            return;
        }
        int count = 0;

        // compareTo must have at least as many entries as questionHour, and the formatting below
        // needs four.
        for (int i = 0; i < questions[currentIndex].questionHour.Count; i++)
        {
            if (compareTo[i] == questions[currentIndex].questionHour[i])
            {
                count++;
            }
        }

        if (count == questions[currentIndex].questionHour.Count)
        {
            anim.SetTrigger("Correct");
            // Digits {0,3,1,5} give "03 : 15".
            transitionText.text = questions[currentIndex].questionHour[0].ToString() + questions[currentIndex].questionHour[1].ToString() + " : " + questions[currentIndex].questionHour[2].ToString() + questions[currentIndex].questionHour[3].ToString();
            NextQuestion();
            
        }
        else
        {
            anim.SetTrigger("Wrong");
            A10ClocksAudioPlayer.instance.PlayIncorrect();
        }
    }

    public void NextQuestion()
    {
        // Plays the clip of the question just answered, because currentIndex only advances after
        // the wait.
        A10ClocksAudioPlayer.instance.PlayClip(questions[currentIndex].questionAudioClip);

        waiting = true;
        StartCoroutine(WaitBeforeNext());
    }

    IEnumerator WaitBeforeNext()
    {
        yield return new WaitForSecondsRealtime(2f);
        if (currentIndex < questions.Count - 1)
        {
            A10ClocksPlayer.instance.ResetThis();
            // Index 0 of GetComponentsInChildren is topClock itself, so [1] is its first child,
            // the current hands.
            Destroy(topClock.GetComponentsInChildren<Transform>()[1].gameObject);
            currentIndex++;
            Instantiate(questions[currentIndex].handsPosition, topClock, false);
            waiting = false;
        }
        else
        {
           // waiting stays true here, so answers after the last question are ignored.
           FinishGame();
        }
    }

    public void FinishGame()
    {
        Debug.Log("Finished Game");
        jooj.finishedGame = true;
    }
}
