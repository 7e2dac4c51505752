/*
 * Image answer button: SetupThis loads its sprite and correctness, and a click disables it and
 * reports right or wrong to ImgA_QuestionManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImgA_AnswerBtn : MonoBehaviour
{
    bool isCorrect;
    Button thisBtn;

    public void Awake()
    {
        // Awake and SetupThis both wire the listener on first use, whichever runs first; the null
        // check keeps it from being added twice.
        if(!thisBtn)
        {
            thisBtn = GetComponent<Button>();
            thisBtn.onClick.AddListener(OnClick);
        }
    }
    public void SetupThis(ImgA_AnswerClass ans)
    {
        if(!thisBtn)
        {
            thisBtn = GetComponent<Button>();
            thisBtn.onClick.AddListener(OnClick);
        }

        thisBtn.interactable = true;
        thisBtn.image.sprite = ans.spr;
        isCorrect = ans.isCorrect;
    }
    public void OnClick()
    {
        thisBtn.interactable = false;
        if(isCorrect)
        {
            ImgA_QuestionManager.instance.RightAnswer();
        }
        else
        {
            ImgA_QuestionManager.instance.WrongAnswer();
        }
    }
}
