/*
 * Runs a four-choice quiz driven by an Animator. Awake caches the Questions data and the named
 * scene objects, then ChangeQuestion hides the choices and pushes a 1-based index into the
 * animator's "index" parameter. SetQuestion fills the four labels from that entry and shows them
 * again. Answer moves on when the pick matches rightAnswer and otherwise hides only the picked
 * choice, so it cannot be picked twice. Passing the last question sets the static ended and
 * finishedGame flags and GameControl's win flag. Update reports a loss whenever ended is set
 * without finishedGame, which TimerScript causes on timeout.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerQuestions : MonoBehaviour
{
    private Questions questions;
    private Text btn1;
    private Text btn2;
    private Text btn3;
    private Text btn4;
    private GameObject obj1;
    private GameObject obj2;
    private GameObject obj3;
    private GameObject obj4;
    private Text txtEnunciado;
    private int index;
    private Animator anime;
    private int nbrQuestions;
    private Animator winn;
    public static bool finishedGame;
    public static bool ended;

    void Awake()
    {
        ended = false;
        index = 0;
        questions = GetComponent<Questions>();
        anime = GetComponent<Animator>();
        winn = GameObject.Find("YouWinPanel").GetComponent<Animator>();
        nbrQuestions = questions.questions.Count;
        txtEnunciado = GameObject.Find("Enunciado").GetComponent<Text>();

        if (!questions.hasTitle)
        {
            txtEnunciado.gameObject.SetActive(false);
        }
        btn1 = GameObject.Find("q1").GetComponent<Text>();
        btn2 = GameObject.Find("q2").GetComponent<Text>();
        btn3 = GameObject.Find("q3").GetComponent<Text>();
        btn4 = GameObject.Find("q4").GetComponent<Text>();
        obj1 = GameObject.Find("Q1");
        obj2 = GameObject.Find("Q2");
        obj3 = GameObject.Find("Q3");
        obj4 = GameObject.Find("Q4");
        // The first call moves index from 0 to 1, so the animator starts at "index" 1 and the
        // choices stay hidden until SetQuestion shows them.
        ChangeQuestion();
        finishedGame = false;
        GameControl gc = GameObject.Find("GameControl").GetComponent<GameControl>();
        gc.ended = false;
        gc.finishedGame = false;
        gc.failedGame = false;
    }
    private void ChangeQuestion()
    {
        changeButtonState(false);
        index += 1;
        // index runs from 1 to nbrQuestions. With 3 questions, the fourth call makes index 4,
        // which is greater than 3, so the game ends as a win and no animation index is set.
        if (index > nbrQuestions)
        {
            winn.SetBool("done", true);
            ended = true;
            finishedGame = true;
            win();
        }
        else
        {
            anime.SetInteger("index", index);
        }
    }
    private void changeButtonState(bool state)
    {
        obj1.SetActive(state);
        obj2.SetActive(state);
        obj3.SetActive(state);
        obj4.SetActive(state);
    }
    /// <summary>
    /// index is 1-based, so entry index-1 is read. This must run after ChangeQuestion has raised
    /// index to at least 1, and index must not exceed nbrQuestions.
    /// </summary>
    public void SetQuestion()
    {
        int i = index - 1;
        changeButtonState(true);
        btn1.text = questions.questions[i].question1;
        btn2.text = questions.questions[i].question2;
        btn3.text = questions.questions[i].question3;
        btn4.text = questions.questions[i].question4;
        if (questions.hasTitle)
        {
            txtEnunciado.text = questions.questions[i].enunciado;
        }

    }
    private void win()
    {
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }
    private void Lost()
    {
        GameObject.Find("GameControl").GetComponent<GameControl>().failedGame = true;
    }

    /// <summary>
    /// Polled every frame. While ended is set and finishedGame is not, Lost sets GameControl's
    /// failed flag again on each frame.
    /// </summary>
    void Update()
    {
        if (ended && !finishedGame)
        {
            Lost();
        }
    }

    /// <summary>
    /// i is the 1-based choice number compared with rightAnswer, and it is ignored once the game
    /// has ended. A wrong value outside 1 to 4 hides nothing.
    /// </summary>
    public void Answer(int i)
    {
        if (!ended)
        {
            if (i == questions.questions[index - 1].rightAnswer)
            {
                ChangeQuestion();
            }
            else
            {
                switch (i)
                {
                    case 1:
                        obj1.SetActive(false);
                        break;
                    case 2:
                        obj2.SetActive(false);
                        break;
                    case 3:
                        obj3.SetActive(false);
                        break;
                    case 4:
                        obj4.SetActive(false);
                        break;
                }

            }
        }
    }
}
