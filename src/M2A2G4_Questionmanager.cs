/*
 * Runs a multiple-choice quiz that steps through questions in list order. Awake sets the static
 * instance, collects the answer buttons, shows the first question and clears the GameControl
 * flags. Buttons report back through CorrectAnswer or WrongAnswer. A correct answer locks further
 * input, waits one real second and shows the next question, or wins the game after the last
 * question.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class M2A2G4_Questionmanager : MonoBehaviour
{
    public List<M2A2G4_QuestionClass> questions = new List<M2A2G4_QuestionClass>();
    /// <summary>
    /// Answer i of the current question always goes to buttons[i].
    /// </summary>
    public List<M2A2G4_AnswerButton> buttons = new List<M2A2G4_AnswerButton>();
    public Text questionTxt;
    public Image questionImg;
    public Transform answersContainer;

    public static M2A2G4_Questionmanager instance;

    private Animator anim;
    /// <summary>
    /// Index of the question on screen; it advances only on a correct answer.
    /// </summary>
    private int currentIndex;

    public Animator finishAnim;

    private bool finishedGame;
    private bool ended;
    /// <summary>
    /// Set by the first correct answer and cleared only after the next question is shown, so extra
    /// correct clicks during the wait advance the index just once.
    /// </summary>
    private bool answered;

    public void Awake()
    {
        instance = this;
        anim = GetComponent<Animator>();

        // Buttons must be collected before SetupQuestion, which indexes them by answer position.
        CaptureButtons();

        SetupQuestion();

        GameControl.instance.StartedGame();
        // Finds GameControl by object name, so the scene needs an object named GameControl with
        // that component. Clearing its flags removes state left over from an earlier round.
        GameControl controler = GameObject.Find("GameControl").GetComponent<GameControl>();
        controler.ended = false;
        controler.finishedGame = false;
        controler.failedGame = false;
    }
    
    //Get all buttons
    public void CaptureButtons()
    {
        M2A2G4_AnswerButton[] found = answersContainer.GetComponentsInChildren<M2A2G4_AnswerButton>();
        for (int i = 0; i < found.Length; i ++)
        {
            // The Contains check stops repeated captures from adding the same button twice.
            if(!buttons.Contains(found[i]))
            buttons.Add(found[i]);
        }
    }

    //Setup the visual question stuff
    public void SetupQuestion()
    {
        questionTxt.text = questions[currentIndex].questionStr;

        // Without an image the Image stays enabled but is tinted fully transparent.
        if (questions[currentIndex].questionImage)
        {
            questionImg.sprite = questions[currentIndex].questionImage;
            questionImg.color = Color.white;
        }
        else
        {
            questionImg.color = Color.clear;
        }

        // With fewer than four collected buttons, answersContainer is searched again before
        // answers are assigned.
        if (buttons.Count < 4)
        {
            CaptureButtons();
        }

        SetupAnswers();
    }

    //Setup the buttons in order
    public void SetupAnswers()
    {
        if (!answersContainer)
        {
            // If the reference is unset, it is looked up by the object name AnswerOrganizer.
            answersContainer = GameObject.Find("AnswerOrganizer").GetComponent<Transform>();
        }

        // A question may have at most as many answers as there are buttons. Buttons beyond the
        // answer count are hidden.
        for (int i = 0; i < questions[currentIndex].answers.Count; i ++)
        {
            buttons[i].gameObject.SetActive(true);
            buttons[i].SetupThis(questions[currentIndex].answers[i]);
        }
        for (int i = questions[currentIndex].answers.Count; i < buttons.Count; i ++)
        {
            buttons[i].gameObject.SetActive(false);
        }
    }

    //Call if Correct Answer
    public void CorrectAnswer()
    {
        if (answered)
        {
            return;
        }
        answered = true;
        A10D1AudioSystem.instance.Correct();
        anim.SetTrigger("Correct");
        // The index advances before the check. With 3 questions, the third correct answer makes it
        // 3, so WinGame runs instead of the delayed next question.
        currentIndex += 1;
        if (currentIndex < questions.Count)
        {
            StartCoroutine(WaitFNextQuestion());
        }
        else
        {
            WinGame();
            GameControl.instance.FinishGame(false);
        }
    }

    //Call if Wrong Answer
    public void WrongAnswer()
    {
        // A wrong answer only gives feedback and leaves the index and the answered flag unchanged;
        // the clicked button disables itself after this returns.
        A10D1AudioSystem.instance.Wrong();
        anim.SetTrigger("Wrong");
    }

    //Wait slightly before goin to the next question
    IEnumerator WaitFNextQuestion()
    {
        // A realtime wait, so Time.timeScale does not stretch it. answered is cleared only after
        // the new buttons are set up.
        yield return new WaitForSecondsRealtime(1);
        SetupQuestion();
        answered = false;
    }

    public void WinGame()
    {
        // Plays the finish animation and marks GameControl finished; CorrectAnswer calls
        // FinishGame right after this.
        finishAnim.SetTrigger("Success");
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }
}
