/*
 * Button that, when clicked, asks the QFP_QuestionManager singleton to reveal the answers; the
 * listener is attached at runtime in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class QFP_EndButton : MonoBehaviour
{
    private Button thisBtn;

    private void Awake()
    {
        thisBtn = GetComponent<Button>();
        thisBtn.onClick.AddListener(HandleClick);
    }

    private void HandleClick()
    {
        QFP_QuestionManager.instance.RevealAnswers();
    }
}
