/*
 * A word slot in the sentence. Blanks carry an index and accept a dragged answer only if it is
 * correct and meant for that index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class A9GDrop : MonoBehaviour, IDropHandler
{
    public int index = 9;
    Text thisText;

    public void Awake() {
        thisText = GetComponent<Text>();
    }

    public void SetupThis(string txt, int id = 9) {
        thisText = GetComponent<Text>();
        index = id;
        thisText.text = txt;
    }

    public void OnDrop(PointerEventData data) {
        if (data.pointerDrag.gameObject.GetComponent<A9GDrag>()) {
            A9GDrag script = data.pointerDrag.gameObject.GetComponent<A9GDrag>();
            if (script.thisAnswer.isCorrect) {
                // An answer already placed, or one meant for another blank, is rejected with the
                // wrong sound. A fitting answer fills the slot's text and counts toward the
                // question.
                if (script.thisAnswer.indexToSet == index && !script.answered) {
                    script.answered = true;
                    thisText.text = script.thisAnswer.answer;
                    A9GQuestionManager.instance.CorrectAnswer();
                } else {
                    A9GAudioSystem.instance.PlayWrong();
                }
            } else {
                A9GAudioSystem.instance.PlayWrong();
            }
        }
    }
}
