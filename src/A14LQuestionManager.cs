/*
 * Shows the climbing game's questions. SetupQuestion loads the question for a given position,
 * turns each asterisk in its text into a line break and creates one button per answer.
 * ShowQuestion and HideQuestion animate the panel and switch its input on or off. An answer click
 * disables the panel and plays feedback. After two seconds it destroys the buttons and tells the
 * game manager to go up or down, and the game manager then sets up the next question.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

[System.Serializable]
public class A14LQuestionClass
{
    public string questionName;
    public Sprite questionImage;
    public List<A14LAnswerClass> answers = new List<A14LAnswerClass>();
}

public class A14LQuestionManager : MonoBehaviour
{
    #region Variables

    public static A14LQuestionManager instance;
    public List<A14LQuestionClass> questions = new List<A14LQuestionClass>();

    public Text questionTxt;
    public Image questionImg;

    public GameObject answerPrefab;
    public Transform answerOrganizer;

    public Animator anim;
    public CanvasGroup questionGroup;

    private int currentIndex = 0;

    #endregion

    private void Awake()
    {
        instance = this;

        GameControl.instance.StartedGame();
    }

    public void SetupQuestion(int receivedIndex)
    {
        currentIndex = receivedIndex;

        // The text is cleared first because ConstructText appends to the current text.
        questionTxt.text = "";
        ConstructText();

        questionImg.sprite = questions[currentIndex].questionImage;
        SetupAnswers();
    }

    public void ConstructText()
    {
        string rS = questions[currentIndex].questionName;

        for (int i = 0; i < rS.Length; i++)
        {
            // "Top*Bottom" is shown as Top and Bottom on two lines.
            if (rS[i] == '*')
            {
                questionTxt.text += '\n';
            }
            else
            {
                questionTxt.text += rS[i].ToString();
            }
        }
    }

    public void SetupAnswers()
    {
        for(int i = 0; i < questions[currentIndex].answers.Count; i++)
        {
            GameObject gO = Instantiate(answerPrefab, answerOrganizer, false);
            A14LAnswerButton aB = gO.GetComponent<A14LAnswerButton>();

            aB.SetupThis(questions[currentIndex].answers[i]);
        }
    }

    public void ShowQuestion()
    {
        anim.SetTrigger("ShowQuestion");
        questionGroup.interactable = true;
        questionGroup.blocksRaycasts = true;
    }

    public void HideQuestion()
    {
        anim.SetTrigger("HideQuestion");
        questionGroup.interactable = false;
        questionGroup.blocksRaycasts = false;
    }

    public void CleanUp()
    {
        for(int i = 0; i < answerOrganizer.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so the child list keeps its size while
            // the loop indexes it.
            Destroy(answerOrganizer.GetComponentsInChildren<Button>()[i].gameObject);
        }
    }

    public void Correct()
    {
        A10D1AudioSystem.instance.Correct();
        anim.SetTrigger("Correct");
        // Only interactable is turned off, which blocks further clicks on the answers until
        // ShowQuestion runs again.
        questionGroup.interactable = false;
        StartCoroutine(WaitToSend(true));
    }

    public void Wrong()
    {
        A10D1AudioSystem.instance.Wrong();
        anim.SetTrigger("Wrong");
        questionGroup.interactable = false;
        StartCoroutine(WaitToSend(false));
    }

    IEnumerator WaitToSend(bool positive)
    {
        yield return new WaitForSeconds(2f);
        // This fires the hide animation directly rather than through HideQuestion, so
        // blocksRaycasts on the group is left unchanged.
        anim.SetTrigger("HideQuestion");
        CleanUp();
        if (positive)
        {
            A14LGameManager.instance.GoUp();
        }
        else
        {
            A14LGameManager.instance.GoDown();
        }
    }

    public bool CanFinish(int i)
    {
        // This is true only for the index one past the last question, which GoUp reaches after the
        // top question is answered correctly.
        if(i == questions.Count)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
