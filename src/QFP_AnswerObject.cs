/*
 * Clickable answer row inside a question. A click forwards the answer and its id to the owning
 * QFP_QuestionObject, which can highlight it with Picked, clear it with Unpick, or disable it with
 * ShowIfWrong. The highlight colour is the authored colour of blueImage, saved in Awake before the
 * image is made transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class QFP_AnswerObject : MonoBehaviour
{
    public Image blueImage;

    private int id;

    private Button thisBtn;
    private Text thisText;
    private QFP_Answer thisAnswer;

    private Animator anim;

    private QFP_QuestionObject father;

    private Color startingColor;

    private void Awake()
    {
        startingColor = blueImage.color;
        thisBtn = GetComponent<Button>();
        thisText = GetComponentInChildren<Text>();
        anim = GetComponent<Animator>();
        thisBtn.onClick.AddListener(HandleClick);
        blueImage.color = Color.clear;
    }

    /// <summary>
    /// Must run before any click, because HandleClick calls into father.
    /// </summary>
    public void SetupThis(int rId, QFP_Answer a, QFP_QuestionObject f)
    {
        id = rId;
        thisAnswer = a;
        thisText.text = thisAnswer.answer;
        father = f;
    }

    public void ShowIfWrong()
    {
        thisBtn.interactable = false;
    }

    public void HandleClick()
    {
        father.ReceiveAnswer(thisAnswer, id);
    }

    public void Picked()
    {
        blueImage.color = startingColor;
    }

    public void Unpick()
    {
        blueImage.color = Color.clear;
    }
}
