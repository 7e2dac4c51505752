/*
 * Runs the untangle game. Awake splits each question string on '%' into fragments tagged with
 * their position, then shows the first question. Showing a question hands it to the drop zone and
 * spawns one fragment prefab per piece, in shuffled order and set to gameMode. The drop zone calls
 * NextQuestion when a sentence is complete, which plays feedback, advances the index and either
 * ends the game or shows the next question.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UntangleManager : MonoBehaviour
{
    public int gameMode;

    public List<UntangleQuestion> questions = new List<UntangleQuestion>();
    public static UntangleManager instance;

    public UntangleDrop dropTrans;
    public Transform answerOrganizer;
    public GameObject answerPrefab;

    public Animator anim;

    private int currentIndex;

    private void Awake()
    {
        instance = this;
        // Must run before SetupQuestion, because fragments exist only after the split.
        BreakupAnswer();
        SetupQuestion();

        GameControl.instance.StartedGame();
    }

    //Breakup the question structure and add the answer with a idex
    public void BreakupAnswer()
    {
        for (int i = 0; i < questions.Count; i ++)
        {
            // Example: the%cat%sleeps becomes the, cat and sleeps with orders 0, 1 and 2; the drop
            // zone checks that order.
            string[] fragments = questions[i].questionStr.Split('%');

            for (int o = 0; o < fragments.Length; o ++)
            {
                // Appends to the existing answers list, so any answers authored in the inspector
                // stay ahead of the new fragments.
                questions[i].answers.Add(new UntangleQuestion.UntangleAnswer(fragments[o], o));
            }
        }
    }

    //Move all question to proper answer organizer
    public void OrganizeAnswer()
    {
        List<int> copyQ = new List<int>();
        for (int i = 0; i < questions[currentIndex].answers.Count; i ++)
        {
            copyQ.Add(i);
        }

        // Fragments from the previous question are removed before the new ones spawn.
        if(answerOrganizer.childCount > 0)
        {
            RemoveAnswers();
        }

        for (int i = 0; i < questions[currentIndex].answers.Count; i ++)
        {
            // Draws without replacement, so every fragment spawns exactly once, in random order.
            int randomly = Random.Range(0, copyQ.Count);
            int takenIndex = copyQ[randomly];

            Instantiate(answerPrefab, answerOrganizer, false).GetComponent<UntangleDrag>().SetupAnswer(questions[currentIndex].answers[takenIndex], gameMode);

            copyQ.RemoveAt(randomly);
        }
    }

    //Setup the new question/answers for the current index
    public void SetupQuestion()
    {
        dropTrans.ReceiveQuestion(questions[currentIndex]);
        OrganizeAnswer();
    }

    //Remove Answer GOs
    public void RemoveAnswers()
    {
        // The count is read once up front; Destroy takes effect at the end of the frame, so the
        // children array still lists every fragment during the loop.
        int startIndex = answerOrganizer.childCount;
        for (int i = 0; i < startIndex; i ++)
        {
            Destroy(answerOrganizer.GetComponentsInChildren<UntangleDrag>()[i].gameObject);
        }
    }

    //Call one question is over, advance it or finish the game
    public void NextQuestion()
    {
        anim.SetTrigger("Correct");
        A10D1AudioSystem.instance.Correct();
        currentIndex += 1;
        // Checked after the increment, so completing the last sentence makes currentIndex equal
        // the count and ends the game.
        if (currentIndex == questions.Count)
        {
            GameControl.instance.FinishGame(false);
        }
        else
        {
            SetupQuestion();
        }
    }
}
