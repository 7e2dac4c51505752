/*
 * Ties a button to one A10D1AnswerClass. SetupButton shows the answer text, and a click reports
 * right or wrong to the question manager's instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class A10D1AnswerButton : MonoBehaviour
{
    Button thisBtn;
    Text thisTxt;
    A10D1AnswerClass thisAnswer;

    private void Awake()
    {
        thisBtn = GetComponent<Button>();
        thisBtn.onClick.AddListener(() => TestAnswer());
    }

    public void TestAnswer()
    {
        // thisAnswer is set only by SetupButton, so that call must come before any click.
        if (thisAnswer.isCorrect == true)
        {
            A10D1QuestionManager.instance.CorrectAnswer();
        }
        else
        {
            A10D1QuestionManager.instance.WrongAnswer();
        }
    }

    public void SetupButton(A10D1AnswerClass receiveAnswer)
    {
        thisTxt = GetComponentInChildren<Text>();
        thisAnswer = receiveAnswer;
        thisTxt.text = thisAnswer.answer;
    }
}
