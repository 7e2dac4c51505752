/*
 * Wires one answer choice of a quiz question to a UI button and, on click, reports whether that
 * choice was right to the question manager's singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class A19M_AnswerButton : MonoBehaviour
{
    Button thisBtn;
    Text btnTxt;

    A19M_AnswerClass thisAnswer;

    /// <summary>
    /// Text and Button are looked up only on the first call, so repeated setup for later questions
    /// reuses them and adds the click listener only once, not once per question.
    /// </summary>
    public void SetupThis(A19M_AnswerClass aC)
    {
        if (!btnTxt)
        {
            btnTxt = GetComponentInChildren<Text>();
        }
        if (!thisBtn)
        {
            thisBtn = GetComponent<Button>();
            thisBtn.onClick.AddListener(TestAnswer);
        }

        thisAnswer = aC;
        btnTxt.text = aC.answerString;
    }


    /// <summary>
    /// Each click routes by the isCorrect flag of the last answer given to SetupThis.
    /// </summary>
    public void TestAnswer()
    {
        if (thisAnswer.isCorrect)
        {
            A19M_Questionmanager.instance.CorrectAnswer();
        }
        else
        {
            A19M_Questionmanager.instance.WrongAnswer();
        }
    }
}


/// <summary>
/// Serializable so answer lists can be filled in the Inspector inside a question.
/// </summary>
[System.Serializable]
public class A19M_AnswerClass
{
    public string answerString;
    public bool isCorrect;
}
