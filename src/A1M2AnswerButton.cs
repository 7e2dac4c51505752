/*
 * Binds one UI answer button to an A1M2AnswerClass and sends its clicks to the A1M2QuestionManager
 * singleton, which calls SetupThis again for each new question.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class A1M2AnswerButton : MonoBehaviour
{
    Button thisBtn;
    Text thisTxt;

    A1M2AnswerClass thisAnswer;

    public void SetupThis(A1M2AnswerClass answer)
    {
        thisAnswer = answer;

        // The listener is added only when the button is first cached, so reusing this button for
        // later questions does not stack extra TestAnswer calls.
        if (!thisBtn)
        {
            thisBtn = GetComponent<Button>();
            thisBtn.onClick.AddListener(TestAnswer);
        }
        if (!thisTxt)
        {
            thisTxt = GetComponentInChildren<Text>();
        }
        thisBtn.interactable = true;
        thisTxt.text = thisAnswer.answerString;
    }

    public void TestAnswer()
    {
        if (thisAnswer.isCorrect)
        {
            A1M2QuestionManager.instance.CorrectAnswer();
        }
        else
        {
            A1M2QuestionManager.instance.WrongAnswer();
        }
        // Any answer, right or wrong, locks this button until the next SetupThis re-enables it.
        thisBtn.interactable = false;
    }


}

[System.Serializable]
public class A1M2AnswerClass
{
    public string answerString;
    public bool isCorrect;
}

[System.Serializable]
public class A1M2QuestionClass
{
    public string questionString;
    public AudioClip questionAC;
    public List<A1M2AnswerClass> answers = new List<A1M2AnswerClass>();
    public Sprite background;
}
