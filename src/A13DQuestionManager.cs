/*
 * Builds and scores the ordering rounds. For the current question it creates one slot per answer,
 * numbered by index, and one draggable word per answer, then counts correct drops. When every slot
 * is filled it plays the correct animation and waits two seconds. It then clears both organizers
 * and builds the next question, or finishes the game after the last one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class A13DQuestionClass
{
    public string questionStr;
    public List<A13DAnswerClass> answers = new List<A13DAnswerClass>();
}

public class A13DQuestionManager : MonoBehaviour
{
    public static A13DQuestionManager instance;

    public GameObject answerPrefab;
    public GameObject questionPrefab;
    public Transform answersOrganizer;
    public Transform questionsOrganizer;

    public List<A13DQuestionClass> questions = new List<A13DQuestionClass>();

    private int currentIndex = 0;
    private int correctAnswers = 0;
    private Animator anim;

    private void Awake()
    {
        instance = this;
        currentIndex = 0;
        anim = GetComponent<Animator>();

        SetupQuestion();
        GameControl.instance.StartedGame();
    }

    public void SetupQuestion()
    {
        // Slot i takes only the answer whose position is i, so every slot can be filled only if
        // the positions run from 0 up to the answer count minus one.
        for(int i = 0; i < questions[currentIndex].answers.Count; i++)
        {
            GameObject question = Instantiate(questionPrefab, questionsOrganizer, false);
            question.GetComponent<A13DDropper>().SetupThis(i);
        }

        SetupAnswer();
    }

    public void SetupAnswer()
    {
        for (int i = 0; i < questions[currentIndex].answers.Count; i++)
        {
            GameObject answer = Instantiate(answerPrefab, answersOrganizer, false);
            A13DDragger rA = answer.GetComponent<A13DDragger>();
            // Words are created in list order, but each word's position, not its place in the
            // list, decides which slot takes it.
            rA.SetupThis(questions[currentIndex].answers[i]);
        }
    }

    public void CorrectAnswer()
    {
        correctAnswers++;
        A10D1AudioSystem.instance.Correct();

        // With four answers, the fourth correct drop ends the round.
        if (correctAnswers == questions[currentIndex].answers.Count)
        {
            anim.SetTrigger("Correct");
            StartCoroutine(WaitForNext());
            // The index and the counter change right after the coroutine starts, so WaitForNext
            // sees the next index when it resumes.
            currentIndex++;
            correctAnswers = 0;
        }
    }

    public void WrongAnswer()
    {
        anim.SetTrigger("Wrong");
        A10D1AudioSystem.instance.Wrong();
    }

    public void CleanOrganizers()
    {
        for(int i = 0; i < answersOrganizer.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so the child count and the component
            // arrays keep their size through the loop.
            Destroy(answersOrganizer.GetComponentsInChildren<A13DDragger>()[i].gameObject);
        }

        for (int i = 0; i < questionsOrganizer.childCount; i++)
        {
            Destroy(questionsOrganizer.GetComponentsInChildren<A13DDropper>()[i].gameObject);
        }
    }

    IEnumerator WaitForNext()
    {
        // This is a scaled-time wait, unlike the realtime waits in the other managers, so it
        // pauses when the time scale is zero.
        yield return new WaitForSeconds(2f);
        if (currentIndex < questions.Count)
        {
            CleanOrganizers();
            SetupQuestion();
        }
        else
        {
            GameControl.instance.FinishGame(false);
        }
    }
}
