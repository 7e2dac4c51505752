/*
 * Runs a quiz shown all at once in a scrolling list. Awake spawns one question object per entry
 * plus an end button, makes the content 1200 units taller per question and clears the GameControl
 * flags. The first click on the end button reveals the correct answers, scores each question's
 * chosen answer, shows the score and rewires the button. The second click ends the game, which is
 * passed only with more than half the questions correct.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

//Put the questions and the rest in a queue, compare the answer after they're done, show the questions in a summarized gameobject.

public class QFP_QuestionManager : MonoBehaviour
{
    public static QFP_QuestionManager instance;
    public List<QFP_Question> questions;
    public Transform questionsTransform;

    private int playerPoints;
    private Button endBtnGo;

    public Animator canvasAnim;

    public GameObject questionPrefab;
    public GameObject endButton;

    public CanvasGroup totalAnswer;

    public ScrollRect scroll;

    /// <summary>
    /// DllImport with __Internal binds to functions linked into the player build itself, as on
    /// WebGL or iOS, not to a separate library.
    /// </summary>
    [DllImport("__Internal")]
    public static extern void FinishedGame();

    [DllImport("__Internal")]
    public static extern void FailedGame();

    [DllImport("__Internal")]
    public static extern void StartedGame();

    private void Awake()
    {
        instance = this;
        PopulateQuestions();
        GameControl controler = GameObject.Find("GameControl").GetComponent<GameControl>();
        controler.ended = false;
        controler.finishedGame = false;
        controler.failedGame = false;
    }
    public void PopulateQuestions()
    {
        for (int i = 0; i < questions.Count; i ++)
        {

            // Each question adds 1200 units of height to the content rect, so the scroll area
            // grows to hold every question object.
            questionsTransform.GetComponent<RectTransform>().sizeDelta += new Vector2(0, 1200);
            Instantiate(questionPrefab, questionsTransform, false).GetComponent<QFP_QuestionObject>().SetupThis(questions[i]);
        }
        // Spawned last, so the end button follows all the questions.
        endBtnGo = Instantiate(endButton, questionsTransform, false).GetComponent<Button>();
        // rect.y equals minus pivot.y times the height, so the offset depends on the pivot. With a
        // top pivot and a height of 3600 the content moves down 3600; with a bottom pivot it does
        // not move.
        questionsTransform.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, questionsTransform.GetComponent<RectTransform>().rect.y);
    }

    public void RevealAnswers()
    {
        for(int i = 0; i < questions.Count; i ++)
        {
            // The i-th QFP_QuestionObject child matches questions[i] because the children were
            // instantiated in list order.
            questionsTransform.GetComponentsInChildren<QFP_QuestionObject>()[i].RevealCorrectAnswer();
        }
        CalculateScore();
    }

    public void CalculateScore()
    {
        for (int i = 0; i < questions.Count; i ++){
            // One point for each question whose returned answer is flagged correct.
            if(questionsTransform.GetComponentsInChildren<QFP_QuestionObject>()[i].TransmitAnswer().isCorrect)
            {
                playerPoints += 1;
            }
        }
        Debug.Log(playerPoints.ToString());
        totalAnswer.alpha = 1;
        // Shows the score as points over total, for example 3/5.
        totalAnswer.GetComponentInChildren<Text>().text = playerPoints.ToString() + "/" + questions.Count;
        endBtnGo.GetComponentInChildren<Text>().text = "End Game";
        // This removes the RevealAnswers listener that QFP_EndButton added at runtime, so the next
        // click goes only to ActuallyEnd.
        endBtnGo.onClick.RemoveAllListeners();
        endBtnGo.onClick.AddListener(ActuallyEnd);
    }

    public void ActuallyEnd()
    {
        GameControl controler = GameObject.Find("GameControl").GetComponent<GameControl>();
        // Integer division: with 5 questions the threshold is 2, so 3 points pass and 2 fail; with
        // 4 questions, 3 points are needed.
        if(playerPoints > questions.Count / 2)
        {
            GameOver();
            controler.finishedGame = true;
        } else
        {
            controler.failedGame = true;
            Failed();
        }
    }
    public void GameOver()
    {
    }
    public void Failed()
    {
    }
}
