/*
 * Answer button that reports its own answer index and the board button it belongs to.
 */
using UnityEngine;
using UnityEngine.UI;

public class JPB_AnswerButtonBehaviour : MonoBehaviour
{
    Button thisBtn;

    public JPB_QuestionButtonBehaviour qBBParent;
    /// <summary>
    /// Index into the current question's answers, set when the button is spawned.
    /// </summary>
    public int thisBtnId;

    void Awake()
    {
        thisBtn = GetComponent<Button>();
        thisBtn.onClick.AddListener(DoClick);
    }

    void DoClick()
    {
        JPB_QuestionManager.instance.CheckAnswer(thisBtnId, qBBParent);
    }
}
