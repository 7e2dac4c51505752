/*
 * Runs a linear quiz. For the current question it shows the text, the optional background and the
 * audio, and fills the answer buttons under answerOrganizer. A correct answer reported by
 * A1M2AnswerButton moves on to the next question. A wrong answer only plays feedback and keeps the
 * same question.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class A1M2QuestionManager : MonoBehaviour
{
    public List<A1M2QuestionClass> questions;
    public static A1M2QuestionManager instance;
    public AudioSource thisAS;
    public Image bgImage;
    public Transform answerOrganizer;
    public Text questionTxt;

    int currentIndex = 0;
    Animator anim;
    private void Awake()
    {
        // instance is set before the first load so the buttons can report back; LoadNextQuestion
        // requires questions to be non-empty.
        instance = this;
        anim = GetComponent<Animator>();
        LoadNextQuestion();
        GameControl.instance.StartedGame();
    }

    public void LoadNextQuestion()
    {
        // Without a sprite, the previous background stays on screen.
        if (questions[currentIndex].background)
        {
            bgImage.sprite = questions[currentIndex].background;
        }
        questionTxt.text = questions[currentIndex].questionString;
        SetupAnswers();
    }

    public void SetupAnswers()
    {
        List<A1M2AnswerButton> ansList = new List<A1M2AnswerButton>();
        ansList.AddRange(answerOrganizer.GetComponentsInChildren<A1M2AnswerButton>());
        // Buttons and answers are paired by index, so a question needs at least as many answers as
        // there are buttons; extra answers are ignored.
        for (int i = 0; i < ansList.Count; i++)
        {
            ansList[i].SetupThis(questions[currentIndex].answers[i]);
        }
        PlayAudio();
    }

    public void CorrectAnswer()
    {
        anim.SetTrigger("Correct");
        A10D1AudioSystem.instance.Correct();
        currentIndex++;

        // With 3 questions, the third correct answer leaves currentIndex at 3, which is not below
        // 3, so the game finishes instead of loading another question.
        if (currentIndex < questions.Count)
        {
            StartCoroutine(WaitToNext());
        }
        else
        {
            GameControl.instance.FinishGame(false);
        }
    }

    public void WrongAnswer()
    {
        anim.SetTrigger("Wrong");
        A10D1AudioSystem.instance.Wrong();
    }

    public void PlayAudio()
    {
        // If a clip is still playing, the question audio waits for it rather than overlapping it.
        if (thisAS.isPlaying)
        {
            StartCoroutine(QueueSound(questions[currentIndex].questionAC));
        }
        else
        {
            thisAS.PlayOneShot(questions[currentIndex].questionAC);
        }
    }

    IEnumerator QueueSound(AudioClip toPlay)
    {
        while (thisAS.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        thisAS.PlayOneShot(toPlay);
    }

    IEnumerator WaitToNext()
    {
        yield return new WaitForSecondsRealtime(1);
        LoadNextQuestion();
    }
}
