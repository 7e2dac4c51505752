/*
 * Board tile for one question: opening it hands its ids to the manager, and the answer result
 * recolors it.
 */
using UnityEngine;
using UnityEngine.UI;

public class JPB_QuestionButtonBehaviour : MonoBehaviour
{
    public int categoryId;
    public int questionId;

    Button thisBtn;

    void Awake()
    {
        thisBtn = GetComponent<Button>();
        thisBtn.onClick.AddListener(Clicked);
    }

    /// <summary>
    /// The tile is disabled right away so each question can be picked once.
    /// </summary>
    public void Clicked()
    {
        JPB_QuestionManager.instance.ReceiveQuestion(questionId, categoryId, this);
        JPB_StepsManager.instance.NextStep();
        thisBtn.interactable = false;
    }

    /// <summary>
    /// Green marks a correct answer, red a wrong one.
    /// </summary>
    public void ReturnResult(bool correct)
    {
        if (correct)
        {
            GetComponent<Image>().color = Color.green;
        }
        else
        {
            GetComponent<Image>().color = Color.red;
        }
    }
}
