/*
 * Builds and scores an image-to-word matching board. Awake numbers each answer by its list
 * position, spawns one dropper per question in shuffled order under topOrganizer, and spawns one
 * dragger per answer in a separate shuffled order under bottomOrganizer. It then reports the start
 * and clears the GameControl flags. Droppers report through the static instance. Once every
 * question has a correct drop, a two-second wait comes before the win animation and FinishGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class M2A7_QuestionManager : MonoBehaviour
{
    public static M2A7_QuestionManager instance;
    public List<M2A7_QuestionClass> questions;
    public Transform topOrganizer;
    public Transform bottomOrganizer;
    public GameObject questionPrefab;
    public GameObject answerPrefab;

    private Animator anim;
    private int correctCount;

    public Animator finishAnim;

    private bool finishedGame;
    private bool ended;

    public void Awake()
    {
        instance = this;

        anim = GetComponent<Animator>();

        for (int i = 0; i < questions.Count; i ++)
        {
            // Index i always identifies questions[i].answer, taken from its list position.
            questions[i].answer.index = i;
        }

        SetupQuestions();
        GameControl.instance.StartedGame();
        GameControl controler = GameObject.Find("GameControl").GetComponent<GameControl>();
        controler.ended = false;
        controler.finishedGame = false;
        controler.failedGame = false;
    }

    public void SetupQuestions()
    {
        // Draws question indices without replacement, so each question spawns exactly one dropper,
        // in random order.
        List<int> copyQ = new List<int>();
        for (int i = 0; i < questions.Count; i ++)
        {
            copyQ.Add(i);
        }
        for(int j = 0; j < questions.Count; j ++)
        {
            int randomly = Random.Range(0, copyQ.Count);
            int takenIndex = copyQ[randomly];

            // Instantiate is given false, so the new object keeps its prefab-local layout under
            // the organizer.
            Instantiate(questionPrefab, topOrganizer, false).GetComponent<M2A7_Dropper>().SetupThis(questions[takenIndex]);

            copyQ.RemoveAt(randomly);
        }
        SetupAnswers();
    }

    public void SetupAnswers()
    {
        List<int> answerQ = new List<int>();
        for (int i = 0; i < questions.Count; i ++)
        {
            answerQ.Add(i);
        }
        for (int j = 0; j < questions.Count; j++)
        {
            int randomly = Random.Range(0, answerQ.Count);
            int takenIndex = answerQ[randomly];

            // Draggers receive the same answer objects the droppers hold, which is what makes the
            // dropper's reference check match.
            Instantiate(answerPrefab, bottomOrganizer, false).GetComponent<M2A7_Dragger>().SetupThis(questions[takenIndex].answer);

            answerQ.RemoveAt(randomly);
        }
    }

    public void Correct()
    {
        correctCount += 1;
        A10D1AudioSystem.instance.Correct();
        // Equality means the end sequence starts once, on the drop that completes the board.
        if(correctCount == questions.Count)
        {
            StartCoroutine(WaitToEnd());
        }
    }

    public void Wrong()
    {
        // A wrong drop only plays the sound; the count is unchanged.
        A10D1AudioSystem.instance.Wrong();
    }

    IEnumerator WaitToEnd()
    {
        // The two-second wait lets the last dropper's typing and Correct animation play before the
        // finish.
        yield return new WaitForSeconds(2);
        WinGame();
        GameControl.instance.FinishGame(false);
    }

    public void WinGame()
    {
        finishAnim.SetTrigger("Success");
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }
}
