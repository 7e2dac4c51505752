/*
 * Runs the answer choices for the fill-in dialog. The dialog manager hands it a question and the
 * speech bubble just shown, and it shows one pooled button per answer. On a correct pick it
 * rewrites that bubble with the answer put into the blanks, plays the correct sound, advances the
 * dialog and hides the buttons again. The button pool is gathered once in Awake from the answer
 * organizer's children. Only SetupQuestion sets currentQuestion and currentSpeak, so CorrectAnswer
 * depends on SetupQuestion having run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class A10D1QuestionManager : MonoBehaviour
{
    #region Variables
    public static A10D1QuestionManager instance;

    public Transform answerOrganizer;

    private List<A10D1AnswerButton> buttons = new List<A10D1AnswerButton>();
    private A10D1QuestionClass currentQuestion;
    private A10DSpeakBehaviour currentSpeak;
    private Animator anim;
    #endregion

    //Question Manager Setup on the question append
    private void Awake()
    {
        instance = this;
        anim = GetComponent<Animator>();

        // Each pass queries GetComponentsInChildren again and takes the element at i, and only
        // components found this way join the pool.
        for (int i = 0; i < answerOrganizer.childCount - 1; i++)
        {
            if (answerOrganizer.GetComponentsInChildren<A10D1AnswerButton>()[i])
            {
                buttons.Add(answerOrganizer.GetComponentsInChildren<A10D1AnswerButton>()[i]);
            }
        }
        // Buttons start hidden until a question arrives, so the dialog can play without answers
        // showing.
        HideAllButtons();

        GameControl.instance.StartedGame();
    }

    //Stuff done when the player gets it correct
    public void CorrectAnswer()
    {
        // This must run before GoToNextDialog. That call increments the dialog manager's
        // currentIndex at once, and AnsweredString would then read the next dialog's subtitle.
        GetCorrectAnswer();
        A10D1AudioSystem.instance.Correct();

        A10D1DialogManager.instance.GoToNextDialog();
        HideAllButtons();
    }

    //Wrong answer stuff
    public void WrongAnswer()
    {
        A10D1AudioSystem.instance.Wrong();
    }

    IEnumerator WaitToDo()
    {

        yield return new WaitForSecondsRealtime(1f);
    }

    #region Functions Called at Runtime

    //"Receives" the dialog code from the dialog manager
    public void SetupQuestion(A10D1QuestionClass question, A10DSpeakBehaviour speak)
    {
        currentQuestion = question;
        currentSpeak = speak;

        SetupButtons();
    }

    //Setups all buttons that the question needs to have
    public void SetupButtons()
    {
        // Buttons past the answer count are left as they are, and answers past the pool size get
        // no button.
        for(int i = 0; i < buttons.Count; i++)
        {
            if(i < currentQuestion.answers.Count)
            {
                buttons[i].gameObject.SetActive(true);
                buttons[i].SetupButton(currentQuestion.answers[i]);
            }
        }
    }

    //Hides all buttons on the pool
    public void HideAllButtons()
    {
        for(int i = 0; i < buttons.Count; i++)
        {
            buttons[i].gameObject.SetActive(false);
        }
    }

    public int GetCorrectAnswer()
    {
        // Only the first answer flagged correct is written into the speech bubble, because the
        // loop stops there.
        for (int i = 0; i < currentQuestion.answers.Count; i++)
        {
            if(currentQuestion.answers[i].isCorrect)
            {
                currentSpeak.ChangeText(AnsweredString(currentQuestion.answers[i].answer));
                break;
            }
        }

        return 0;
    }

    public string AnsweredString(string answer)
    {
        // The blanks come from the subtitle at the dialog manager's current index, not from the
        // stored question.
        string dialogS = A10D1DialogManager.instance.dialogs[A10D1DialogManager.instance.currentIndex].dialogSubtitle;
        string txt = "";
        List<string> setup = new List<string>();


        
        // It splits on single spaces only, so a blank keeps any punctuation attached to it, and
        // the checks below look at that.
        setup.AddRange(dialogS.Split(' '));

        for (int i = 0; i < setup.Count; i++)
        {
            // A word is a blank when it starts with an underscore and ends with an underscore, a
            // period or a comma, and the ending punctuation is kept. With answer "cat", "___."
            // becomes "cat." and "__," becomes "cat,". Single-character words are skipped.
            if (setup[i].Length > 1)
            {
                if (setup[i][0] == '_' && setup[i][setup[i].Length - 1] == '_')
                {
                    setup[i] = answer;
                }
                else if (setup[i][0] == '_' && setup[i][setup[i].Length - 1] == '.')
                {
                    setup[i] = answer + '.';
                }
                else if (setup[i][0] == '_' && setup[i][setup[i].Length - 1] == ',')
                {
                    setup[i] = answer + ',';
                }
            }

            txt += setup[i] + " ";
        }

        // Every word gets a trailing space in the loop, and TrimEnd drops the last one.
        return txt.TrimEnd();
    }
    #endregion
}
