/*
 * Sets up a drag-and-drop matching board and counts the matches. Awake first makes the number of
 * Dropper children under questionOrganizer and Dragger children under answerOrganizer equal the
 * question count. It then gives every question to one dropper and every question's first answer to
 * one dragger, each list in its own random order, and tells GameControl the game started. Each
 * AddtoCount call adds one match and plays the correct sound, and FinishGame runs when the count
 * reaches the number of questions.
 */
using System.Collections.Generic;
using UnityEngine;

public class M2A1G3_QuestionManager : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; if more than one manager wakes, the last one to do so wins.
    /// </summary>
    public static M2A1G3_QuestionManager instance;

    public List<M2A1G3_QuestionClass> questions = new List<M2A1G3_QuestionClass>();

    public Transform answerOrganizer;
    public Transform questionOrganizer;
    public GameObject goDropper;
    public GameObject goDragger;

    /// <summary>
    /// Correct matches so far; the game ends when this equals questions.Count.
    /// </summary>
    private int currentCount;
    private Animator anim;


    private void Awake()
    {
        instance = this;

        currentCount = 0;

        // Must run before SetupAllQuestions, which indexes droppers and draggers by question
        // position and needs one of each per question.
        RegulateChild();

        SetupAllQuestions();

        GameControl.instance.StartedGame();
    }

    public void SetupAllQuestions()
    {
        // Draws question indices without replacement. With 3 questions copyQ starts as [0,1,2];
        // drawing position 1 gives question 1 to the first dropper and leaves [0,2], so each
        // question reaches exactly one dropper.
        List<int> copyQ = new List<int>();
        for (int i = 0; i < questions.Count; i++)
        {
            copyQ.Add(i);
        }
        for (int j = 0; j < questions.Count; j++)
        {
            int randomly = Random.Range(0, copyQ.Count);
            int takenIndex = copyQ[randomly];

            // The j-th Dropper child receives the drawn question, so there must be at least
            // questions.Count droppers under questionOrganizer.
            questionOrganizer.GetComponentsInChildren<M2A1G3_Dropper>()[j].Setup(questions[takenIndex]);

            copyQ.RemoveAt(randomly);
        }
        SetupAllAnswers();
    }
    /// <summary>
    /// Uses the same draw-without-replacement as SetupAllQuestions but with a separate random
    /// order, so answer positions do not follow question positions; only element 0 of each
    /// thisAnswer list is dealt.
    /// </summary>
    public void SetupAllAnswers()
    {
        List<int> answerQ = new List<int>();
        for (int i = 0; i < questions.Count; i++)
        {
            answerQ.Add(i);
        }
        for (int j = 0; j < questions.Count; j++)
        {
            int randomly = Random.Range(0, answerQ.Count);
            int takenIndex = answerQ[randomly];

            answerOrganizer.GetComponentsInChildren<M2A1G3_Dragger>()[j].Setup(questions[takenIndex].thisAnswer[0]);

            answerQ.RemoveAt(randomly);
        }
    }

    public void AddtoCount()
    {
        // One call per correct match keeps this count in step with questions.Count.
        currentCount += 1;
        A10D1AudioSystem.instance.Correct();
        CheckIfFinished();
    }

    public void CheckIfFinished()
    {
        // Equality means FinishGame fires once, when the count first reaches the total, and not on
        // any later call.
        if (currentCount == questions.Count)
        {
            GameControl.instance.FinishGame(false);
        }
    }

    /// <summary>
    /// Instantiates prefabs or destroys the surplus so each organizer has exactly questions.Count
    /// children of its type. Example: 2 droppers and 5 questions instantiates 3 more; 6 droppers
    /// and 4 questions destroys the last 2.
    /// </summary>
    public void RegulateChild()
    {
        int currentDropper = questionOrganizer.GetComponentsInChildren<M2A1G3_Dropper>().Length;
        int currentDragger = answerOrganizer.GetComponentsInChildren<M2A1G3_Dragger>().Length;

        if(currentDropper < questions.Count)
        {
            for (int i = currentDropper; i < questions.Count; i++)
            {
                Instantiate(goDropper, questionOrganizer, false);
            }
        } else if (currentDropper > questions.Count)
        {
            // Counts down from the current total and destroys the child at i - 1 on each pass, so
            // the extras are taken from the end.
            for (int i = currentDropper; i > questions.Count; i --)
            {
                Destroy(questionOrganizer.GetComponentsInChildren<M2A1G3_Dropper>()[i - 1].gameObject);
            }
        }
        if (currentDragger < questions.Count)
        {
            for (int i = currentDragger; i < questions.Count; i++)
            {
                Instantiate(goDragger, answerOrganizer, false);
            }
        }
        else if (currentDragger > questions.Count)
        {
            for (int i = currentDragger; i > questions.Count; i--)
            {
                Destroy(answerOrganizer.GetComponentsInChildren<M2A1G3_Dragger>()[i - 1].gameObject);
            }
        }
    }
}
