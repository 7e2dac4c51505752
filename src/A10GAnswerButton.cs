/*
 * One answer button in the multiple-choice quiz. SetupThis fills it with an answer and enables it,
 * and a click disables it and reports right or wrong to the quiz manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class A10GAnswerButton : MonoBehaviour
{
    private A10GAnswerClass thisAnswer;

    private Button thisBtn;
    private Text thisTxt;

    private void Awake()
    {
        thisTxt = GetComponentInChildren<Text>();
        thisBtn = GetComponent<Button>();

        thisBtn.onClick.AddListener(TestAnswer);
    }

    //Setups the button with the received answer
    public void SetupThis(A10GAnswerClass rAnswer)
    {
        // The manager fills buttons from its own Awake, which may run before this object's Awake,
        // so the components are fetched here if they are missing.
        if (!thisBtn)
        {
            thisBtn = GetComponent<Button>();
        }

        thisBtn.interactable = true;
        thisAnswer = rAnswer;

        if (!thisTxt)
        {
            thisTxt = GetComponentInChildren<Text>();
        }

        thisTxt.text = thisAnswer.answer;
    }

    public void TestAnswer()
    {
        // Disabling on click stops the same answer from being reported twice, and it stays off
        // until the next SetupThis.
        thisBtn.interactable = false;

        if (thisAnswer.isCorrect)
        {
            A10GQuestionManager.instance.CorrectAnswer();
        }
        else
        {
            A10GQuestionManager.instance.WrongAnswer();
        }
    }
}
