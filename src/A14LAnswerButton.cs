/*
 * An answer button for the climbing quiz. The question manager creates it from a prefab; it shows
 * one answer and reports correct or wrong when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class A14LAnswerClass
{
    public string answerString;
    public bool isCorrect;
}

public class A14LAnswerButton : MonoBehaviour
{
    private A14LAnswerClass thisAnswer;

    private Button thisBtn;
    private Text thisTxt;

    public void SetupThis(A14LAnswerClass receivedAnswer)
    {
        thisAnswer = receivedAnswer;

        thisTxt = GetComponentInChildren<Text>();
        thisBtn = GetComponent<Button>();

        thisTxt.text = receivedAnswer.answerString;
        // The listener is added in SetupThis. Buttons are created fresh for each question and
        // destroyed afterwards, so each button gets the listener once.
        thisBtn.onClick.AddListener(ResolveClick);
    }

    public void ResolveClick()
    {
        if (thisAnswer.isCorrect)
        {
            A14LQuestionManager.instance.Correct();
        }
        else
        {
            A14LQuestionManager.instance.Wrong();
        }
    }
}
