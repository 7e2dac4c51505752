/*
 * Runs an image quiz: each question's text goes to questionTxt and its answers are spread over the
 * ImgA_AnswerBtn children of answerOrganizer. Buttons report back through the static instance; a
 * right answer advances currentIndex and triggers the Correct animation, and after the last
 * question the Success animation plays and GameControl is marked finished.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImgA_QuestionManager : MonoBehaviour
{
    public static ImgA_QuestionManager instance;

    public List<ImgA_Question> questions = new List<ImgA_Question>();

    public Transform answerOrganizer;
    List<ImgA_AnswerBtn> answerBtns = new List<ImgA_AnswerBtn>();

    public Text questionTxt;

    int currentIndex;

    Animator anim;
    public Animator finishAnim;

    bool finishedGame;
    bool ended;
    bool answered;

    public void Awake()
    {
        instance = this;

        // GetComponentsInChildren skips inactive objects by default, so only buttons that are
        // active at this point are collected.
        answerBtns.AddRange(answerOrganizer.GetComponentsInChildren<ImgA_AnswerBtn>());
        anim = GetComponent<Animator>();

        SetupQuestion();

        GameControl.instance.StartedGame();

        GameControl control = GameObject.Find("GameControl").GetComponent<GameControl>();
        control.ended = false;
        control.finishedGame = false;
        control.failedGame = false;
    }
    public void SetupQuestion()
    {
        questionTxt.text = questions[currentIndex].questionStr;
        answered = false;
        SetupButtons();
    }
    public void SetupButtons()
    {

        // answers.Count must not exceed the number of buttons. Surplus buttons are hidden.
        for (int i = 0; i < questions[currentIndex].answers.Count; i++)
        {
            answerBtns[i].gameObject.SetActive(true);
            answerBtns[i].SetupThis(questions[currentIndex].answers[i]);
        }
        for (int i = questions[currentIndex].answers.Count; i < answerBtns.Count; i++)
        {
            answerBtns[i].gameObject.SetActive(false);
        }
    }
    
    public void RightAnswer()
    {
        // answered blocks a second right answer until SetupQuestion clears it, so one question
        // cannot advance currentIndex twice.
        if (answered)
        {
            return;
        }
        answered = true;
        currentIndex++;
        if(currentIndex < questions.Count)
        {
            anim.SetTrigger("Correct");
        }
        else
        {
            FinishGame();
        }
    }
    public void WrongAnswer()
    {
        // A wrong answer only plays the animation; the clicked button stays disabled.
        anim.SetTrigger("Wrong");
    }
    void FinishGame()
    {
        WinGame();
        
        Debug.Log("Game Finished");
    }
    public void WinGame()
    {
        finishAnim.SetTrigger("Success");
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }
}
