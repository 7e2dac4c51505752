/*
 * Runs a matching round. Every question's answer is dealt to a button in random order, then
 * questions are drawn at random without repeats and shown with a flickering title animation. A
 * button reports its answer index, and a match with the current question marks that button correct
 * and draws the next question. When no questions remain, the Win trigger fires and GameControl is
 * flagged finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class A8CQuestionManager : MonoBehaviour
{
    public List<A8CQuestionClass> questions = new List<A8CQuestionClass>();

    public static A8CQuestionManager instance;
    Animator anim;
    /// <summary>
    /// Indices of questions not yet asked; SetupNextQuestion removes one per draw, so no question
    /// repeats.
    /// </summary>
    List<int> possibleQuestions = new List<int>();

    public Transform answersOrganizer;
    public Text questionTitle;

    Color defaulTextColor;

    int currentIndex;

    GameControl jooj;

    private void Awake() {
        instance = this;
        anim = GetComponent<Animator>();
        // This list must be filled before SetupButtons runs, because SetupButtons ends by drawing
        // the first question from it.
        for (int i = 0; i < questions.Count; i++) {
            possibleQuestions.Add(i);
        }
        defaulTextColor = questionTitle.color;

        SetupButtons();

        jooj = GameObject.Find("GameControl").GetComponent<GameControl>();
        jooj.ended = false;
        jooj.finishedGame = false;
        jooj.failedGame = false;
    }

    public void SetupButtons() {
        List<A8CAnswerButton> buttons = new List<A8CAnswerButton>();
        buttons.AddRange(answersOrganizer.GetComponentsInChildren<A8CAnswerButton>());
        Debug.Log("Contagem de botoes = "+buttons.Count);

        List<int> possibleAnswers = new List<int>();
        for (int i = 0; i < questions.Count; i++) {
            possibleAnswers.Add(i);
        }

        // A shuffle without repeats: each pass takes a random remaining question index and removes
        // it. With three questions, a first draw of 1 leaves [0, 2] for the next button. There
        // must be at least as many buttons as questions.
        for (int i = 0; i < questions.Count; i++) {
            int selectedIndex = UnityEngine.Random.Range(0, possibleAnswers.Count);
            int answerIndex = possibleAnswers[selectedIndex];
            buttons[i].SetupThis(questions[answerIndex].thisAnswer, answerIndex);
            possibleAnswers.RemoveAt(selectedIndex);
        }
        SetupNextQuestion();
    }

    public void AnimateNextQuestion() {
        anim.SetTrigger("NextQuestion");
        StartCoroutine(animateRandomColors());
    }

    public void SetupNextQuestion() {
        if (possibleQuestions.Count > 0) {
            int selectedIndex = Random.Range(0, possibleQuestions.Count);
            int selectedQuestion = possibleQuestions[selectedIndex];
            possibleQuestions.RemoveAt(selectedIndex);
            currentIndex = selectedQuestion;
            AnimateNextQuestion();
        } else {
            WinGame();
        }
    }

    public void WinGame() {
        anim.SetTrigger("Win");
        jooj.finishedGame = true;
    }

    /// <summary>
    /// Called by the AnswerButton when the player click on a answer.
    /// </summary>
    /// <param name="receivedIndex">The answer index.</param>
    /// <param name="sender">Which answer button is sending this.</param>
    public void TestIfCorrect(int receivedIndex, GameObject sender) {
        if (receivedIndex == currentIndex) {
            sender.GetComponent<A8CAnswerButton>().Correct();
            SetupNextQuestion();
        } else {
            sender.GetComponent<A8CAnswerButton>().Wrong();
        }

    }

    IEnumerator animateRandomColors() {
        StartCoroutine(AnimateToColor(defaulTextColor));
        // The waits grow by 0.05 s per pass (0, 0.05, 0.10, …), so random titles flicker quickly
        // at first and then slow down before the real title is shown.
        for (float i = 0; i < 0.5f; i += 0.05f) {
            yield return new WaitForSecondsRealtime(i);
            questionTitle.text = questions[UnityEngine.Random.Range(0, questions.Count)].questionTitle;
        }
        questionTitle.text = questions[currentIndex].questionTitle;
        StartCoroutine(AnimateToColor(questions[currentIndex].qColor));
        yield return new WaitForSecondsRealtime(1);
        anim.SetTrigger("FinishAnimating");
    }

    IEnumerator AnimateToColor(Color toColor) {
        Color sampleColor = questionTitle.color;
        // The lerp factor rises in 0.05 steps and never reaches 1, so the line after the loop sets
        // the exact target color.
        for (float i = 0; i < 1; i += 0.05f) {
            yield return new WaitForSecondsRealtime(0.05f);
            questionTitle.color = Color.Lerp(sampleColor, toColor, i);
        }
        questionTitle.color = toColor;
    }
}
