/*
 * Runs a fill-in-the-blank round. Each question's sentence is split into word slots, its answers
 * are shuffled onto drag labels, and correct drops are counted. After two correct drops it plays
 * the Correct animation and waits a second. It then shows the next question or tells GameControl
 * the game is finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class A9GQuestionManager : MonoBehaviour
{
    public List<A9GDrop> droppers = new List<A9GDrop>();
    public List<A9GQuestionClass> questions = new List<A9GQuestionClass>();

    public Transform questionOrganizer;
    public Transform answerOrganizer;
    
    public static A9GQuestionManager instance;

    public int answeredCount;
    Animator anim;

    int currentIndex;

    private void Awake() {
        instance = this;
        anim = GetComponent<Animator>();
        // Collects one drop slot per child of questionOrganizer, in hierarchy order.
        for (int i = 0; i < questionOrganizer.childCount; i++) {
            droppers.Add(questionOrganizer.GetComponentsInChildren<A9GDrop>()[i]);
        }

        SetupQuestions();
        GameControl.instance.StartedGame();
    }

    public void SetupQuestions() {
        List<string> splittedQuestion = new List<string>();
        splittedQuestion.AddRange(questions[currentIndex].question.Split(' '));
        int dropperIndex = 0;
        // Words fill the slots in order, and any extra slots are hidden. Each word containing an
        // underscore is a blank, numbered in order of appearance: for "The _ sat on _", slot 1
        // gets blank 0 and slot 4 gets blank 1, while the other slots get the default 9.
        for (int i = 0; i < droppers.Count; i++) {
            if (i < splittedQuestion.Count) {
                if (!droppers[i].isActiveAndEnabled) {
                    droppers[i].gameObject.SetActive(true);
                }
                if (splittedQuestion[i].Contains("_")) {
                    droppers[i].SetupThis(splittedQuestion[i], dropperIndex);
                    dropperIndex++;
                } else {
                    droppers[i].SetupThis(splittedQuestion[i]);
                }
            } else {
                droppers[i].gameObject.SetActive(false);
            }
        }

        SetupAnswer();
    }

    public void SetupAnswer() {
        List<int> possibleAnswers = new List<int>();
        for (int i = 0; i < questions[currentIndex].answers.Count; i++) {
            possibleAnswers.Add(i);
        }
        // Each pass hands a random remaining answer to the next drag label and removes it, so
        // every answer appears once.
        for (int i = 0; i < questions[currentIndex].answers.Count; i++) {
            int selectedIndex = Random.Range(0, possibleAnswers.Count);
            int index = possibleAnswers[selectedIndex];
            answerOrganizer.GetComponentsInChildren<A9GDrag>()[i].SetupThis(questions[currentIndex].answers[index]);
            possibleAnswers.RemoveAt(selectedIndex);
        }
    }

    public void CorrectAnswer() {
        answeredCount++;
        A9GAudioSystem.instance.PlayCorrect();
        if (answeredCount == 2) {
            Debug.Log("Next question bitch");
            answeredCount = 0;
            anim.SetTrigger("Correct");
            // StartCoroutine runs WaitToNext only up to its first yield, so the increment below is
            // already in place when it resumes a second later.
            StartCoroutine(WaitToNext());
            currentIndex++;
        } else {
            Debug.Log("Correct");
        }
        
    }

    IEnumerator WaitToNext() {
        yield return new WaitForSecondsRealtime(1);
        if (currentIndex < questions.Count) {
            SetupQuestions();
        } else {
            GameControl.instance.FinishGame(false);
        }
    }
}
