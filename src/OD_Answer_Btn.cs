/*
 * Answer button for the door quiz. Setup binds it to one answer, and a click reports right or
 * wrong to OD_Question_Manager and then disables the button so it counts only once.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Events;
public class OD_Answer_Btn : MonoBehaviour
{
    Button thisBtn;
    Text btnText;
    OD_Answer_Class thisClass;

    private void Awake()
    {
        // The null check stops Awake and Setup from both adding the click listener. Setup can run
        // before Awake if the object is still inactive.
        if (!thisBtn)
        {
            thisBtn = GetComponent<Button>();
            thisBtn.onClick.AddListener(Answer);
        }
        btnText = GetComponentInChildren<Text>();
    }

    public void Answer()
    {
        if (thisClass.isCorrect)
        {
            OD_Question_Manager.instance.CorrectAnswer();
        }
        else
        {
            OD_Question_Manager.instance.WrongAnswer();
        }
        thisBtn.interactable = false;
    }

    public void Setup(OD_Answer_Class ans)
    {
        thisClass = ans;
        if (!btnText)
        {
            btnText = GetComponentInChildren<Text>();
        }
        if (!thisBtn)
        {
            thisBtn = GetComponent<Button>();
            thisBtn.onClick.AddListener(Answer);
        }
        btnText.text = thisClass.answerTxt;
        thisBtn.interactable = true;
    }
}
