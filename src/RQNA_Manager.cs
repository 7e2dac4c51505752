/*
 * Awake sets the static instance, finds both panels by scene name, sums every question's answer
 * count, spawns the targets and labels, then notifies GameControl. Each target and label carries
 * the question's list index, and a drop compares those indices. Targets call CorrectAnswer on each
 * correct drop, and the game finishes when that count reaches the summed total.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Matching lesson controller that spawns question targets and answer labels in random order. A
/// question may have any number of answers; every label must be placed to finish.
/// </summary>
public class RQNA_Manager : MonoBehaviour
{
    public static RQNA_Manager instance;

    public List<RQNA_QuestionClass> questions = new List<RQNA_QuestionClass>();

    public GameObject answerPrefab;

    public GameObject questionPrefab;

    public Transform answerPanel;

    public Transform questionPanel;

    public int answered=0;
    int totalAnswers;
    public void Awake()
    {
        instance = this;
        answerPanel = GameObject.Find("AnswerPanel").transform;
        questionPanel = GameObject.Find("QuestionPanel").transform;
        // Example: answer counts of 2, 1 and 3 give a totalAnswers of 6.
        foreach (RQNA_QuestionClass q in questions) totalAnswers += q.answer.Count;
        SetupQuestion();
        SetupAnswer();
        GameControl.instance.StartedGame();
    }

    public void SetupQuestion()
    {
        List<int> indexQuestion = new List<int>();

        for (int i = 0; i < questions.Count; i++)
        {
            indexQuestion.Add(i);
        }

        // Shuffle without repeats. Each pass picks a random slot in the remaining index list and
        // removes it; the integer Random.Range excludes the upper bound. For example, [0,1,2]
        // picking slot 1 spawns question 1 and leaves [0,2].
        for (int i = 0; i < questions.Count; i++)
        {
            int randomQ = Random.Range(0, indexQuestion.Count);
            int indexRQ = indexQuestion[randomQ];
            GameObject thisQ = Instantiate(questionPrefab, questionPanel, false);
            RQNA_Dropper dp = thisQ.GetComponent<RQNA_Dropper>();
            dp.Setup(questions[indexRQ].questionStr, indexRQ, questions[indexRQ].answer.Count);
            indexQuestion.RemoveAt(randomQ);
        }
    }

    public void SetupAnswer()
    {
        List<int> indexAnswer = new List<int>();
        // Any question with more than one answer selects the grouped mode.
        if (totalAnswers > questions.Count)
        {
            // answerGroup[i] lists the answer positions of question i not yet spawned. next lists
            // the questions that still have any left.
            List<List<int>> answerGroup = new List<List<int>>();
            for (int i = 0; i < questions.Count; i++)
            {
                List<int> newGroup = new List<int>();
                answerGroup.Add(newGroup);
                for (int ii = 0; ii < questions[i].answer.Count; ii++)
                {
                    answerGroup[i].Add(ii);
                }
            }

            List<int> next = new List<int>();
            for (int i = 0; i < answerGroup.Count; i++)
            {
                next.Add(i);
            }

            // Trace for answer counts 2 and 1: groups are [[0,1],[0]] and next is [0,1]. Drawing
            // slot 1 spawns question 1's answer 0, empties its group and shrinks next to [0], so
            // the last two draws take question 0's answers.
            for (int i = 0; i < totalAnswers; i++)
            {
                int currGroup = Random.Range(0, next.Count);
                int concreteGroup = next[currGroup];
                List<int> group = answerGroup[concreteGroup];
                int currAnswer = Random.Range(0, group.Count);
                int concreteAnswer = group[currAnswer];
                //----SPAWN GAMEOBJECT
                GameObject ga = Instantiate(answerPrefab, answerPanel, false);
                RQNA_Dragger dr = ga.GetComponent<RQNA_Dragger>();
                // The label gets the question index, not the answer position, so any answer of a
                // question fits that question's target.
                dr.Setup(questions[concreteGroup].answer[concreteAnswer], concreteGroup);
                //--------------------
                answerGroup[concreteGroup].RemoveAt(currAnswer);
                Debug.Log("Spawned " + concreteAnswer + " answer from group " + concreteGroup);
                if (answerGroup[concreteGroup].Count == 0)
                {
                    // Removing by currGroup is valid because next has not changed since this pass
                    // drew from it.
                    next.RemoveAt(currGroup);
                }
            }
        }
        else
        {
            // This branch spawns only answer[0] of each question, one label per question.
            for (int i = 0; i < questions.Count; i++)
            {
                indexAnswer.Add(i);
            }

            for (int i = 0; i < questions.Count; i++)
            {
                int index = Random.Range(0, indexAnswer.Count);
                int indexA = indexAnswer[index];
                GameObject asw = Instantiate(answerPrefab, answerPanel, false);
                RQNA_Dragger rqna = asw.GetComponent<RQNA_Dragger>();
                rqna.Setup(questions[indexA].answer[0], indexA);
                indexAnswer.RemoveAt(index);
            }
        }
    }

    public void CorrectAnswer()
    {
        answered++;
        // Compared with ==, so the finish fires once, on the exact final correct drop.
        if (answered == totalAnswers)
        {
            GameControl.instance.FinishGame(false);
        }
    }
}
