/*
 * Drives one answer button. It shows the image or color of the answer it is given and reports
 * clicks, with its stored index, to the question manager. It then plays a Correct or Wrong
 * animation when the manager replies, and a correct answer also disables the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class A8CAnswerButton : MonoBehaviour
{
    public bool isTesting;

    Image thisImage;
    Button thisBtn;
    A8CAnswerClass thisAnswer;
    Animator anim;
    
    int thisIndex;
    
    private void Awake() {
        anim = GetComponent<Animator>();
        thisBtn = GetComponent<Button>();
        thisImage = GetComponent<Image>();

        thisBtn.onClick.AddListener(TestAnswer);
    }

    public void TestAnswer() {
        A8CQuestionManager.instance.TestIfCorrect(thisIndex, transform.gameObject);
    }

    public void Correct() {
        anim.SetTrigger("Correct");
        thisBtn.interactable = false;
    }

    public void Wrong() {
        anim.SetTrigger("Wrong");
    }

    /// <summary>
    /// The index is the question this answer belongs to; the manager compares it with its current
    /// question when the button is clicked.
    /// </summary>
    public void SetupThis(A8CAnswerClass receive, int index) {
        thisAnswer = receive;
        thisIndex = index;

        thisImage = GetComponent<Image>();
        if(isTesting) {
            thisImage.color = thisAnswer.color;
        } else {
            thisImage.sprite = thisAnswer.image;
        }
    }
}
[System.Serializable]
public class A8CAnswerClass {
    public Sprite image;
    public Color color;
}
