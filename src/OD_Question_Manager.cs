/*
 * Central controller for the door quiz, reached through the static instance. Awake finds the
 * question label, the answer buttons and the door buttons by scene name, binds door i to question
 * i and tells GameControl the game has started. A door click calls LoadQuestion, answer buttons
 * call CorrectAnswer or WrongAnswer, and the game finishes after enough correct clicks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OD_Question_Manager : MonoBehaviour
{
    public static OD_Question_Manager instance;

    Text questionTxt;

    Animator anim;

    public List<OD_Question_Class> questions = new List<OD_Question_Class>();

    List<OD_Answer_Btn> answerBtns = new List<OD_Answer_Btn>();

    List<OD_Door_Btn> doors = new List<OD_Door_Btn>();

    int correctAnswers = 0;

    private void Awake()
    {
        instance = this;
        anim = GetComponent<Animator>();
        questionTxt = GameObject.Find("QuestionTxt").GetComponent<Text>();
        answerBtns.AddRange(GameObject.Find("AnswerOrganizer").GetComponentsInChildren<OD_Answer_Btn>());
        doors.AddRange(GameObject.Find("DoorOrganizer").GetComponentsInChildren<OD_Door_Btn>());
        SetupDoors();
        GameControl.instance.StartedGame();
    }

    public void LoadQuestion(int n)
    {
        questionTxt.text = questions[n].questionTxt;
        SetupAnswers(questions[n].answers);
        anim.SetTrigger("ShowQuestion");
    }

    public void SetupDoors()
    {
        // Needs at least as many doors as questions. Any extra doors keep index 0 and open
        // question 0.
        for (int i = 0; i < questions.Count; i++)
        {
            doors[i].SetupDoor(i);
            Debug.Log("Setuped door");
        }
    }

    public void SetupAnswers(List<OD_Answer_Class> anss)
    {
        // Needs at least as many answer buttons as answers. Buttons past the answer count keep
        // whatever they showed before.
        for (int i = 0; i < anss.Count; i++)
        {
            answerBtns[i].Setup(anss[i]);
        }
    }

    public void CorrectAnswer()
    {
        A10D1AudioSystem.instance.Correct();
        anim.SetTrigger("Correct");
        correctAnswers++;
        // Each correct click counts once. For example, four questions finish on the fourth correct
        // click.
        if (correctAnswers == questions.Count)
        {
            GameControl.instance.FinishGame(false);
        }
    }

    public void WrongAnswer()
    {
        A10D1AudioSystem.instance.Wrong();
    }
}
