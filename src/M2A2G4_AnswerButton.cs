/*
 * UI button bound to one answer. SetupThis writes the answer text, caches the Button on first use
 * and makes it clickable again. A click reports correct or wrong to the static
 * M2A2G4_Questionmanager and then disables this button.
 */
using UnityEngine;
using UnityEngine.UI;

public class M2A2G4_AnswerButton : MonoBehaviour
{
    private M2A2G4_AnswerClass thisAnswer;

    private Text btnTxt;
    private Button thisBtn;

    public void Awake()
    {
        // SetupThis fetches the Text again if it is still unset, so setup works even when it runs
        // before this Awake.
        btnTxt = GetComponentInChildren<Text>();
    }

    //Setup the button text
    public void SetupThis(M2A2G4_AnswerClass rAnswer)
    {
        thisAnswer = rAnswer;

        if (!btnTxt)
        {
            btnTxt = GetComponentInChildren<Text>();
        }

        btnTxt.text = thisAnswer.answerStr;

        // The listener is added only when thisBtn is first cached, so reusing the button for later
        // questions does not stack duplicate TestAnswer calls.
        if (!thisBtn)
        {
            thisBtn = GetComponent<Button>();
            thisBtn.onClick.AddListener(TestAnswer);
        }
        thisBtn.interactable = true;
    }

    //Check up the answer and inform the QuestionManager
    public void TestAnswer()
    {
        if (thisAnswer.isCorrect) M2A2G4_Questionmanager.instance.CorrectAnswer();
        else M2A2G4_Questionmanager.instance.WrongAnswer();

        thisBtn.interactable = false;
    }

}
