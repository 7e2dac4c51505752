/*
 * Drop target for one question. A dropped label with a matching index is marked answered, shown
 * here and reported to RQNA_Manager. A mismatch only plays the wrong animation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class RQNA_Dropper : MonoBehaviour, IDropHandler
{
    Text answerTxt;
    Text questionTxt;
    public int index;
    public int nAnswers;
    public bool isLarge;
    public GameObject textToSpawn;
    Animator anim;
    public void Awake()
    {
        anim = GetComponent<Animator>();
        // Large targets have a single Text for the question. The normal layout has separate
        // AnswerPart and QuestionPart children.
        if (!isLarge)
        {
            answerTxt = transform.Find("AnswerPart").GetComponentInChildren<Text>();
            questionTxt = transform.Find("QuestionPart").GetComponentInChildren<Text>();
        }else
        {
            questionTxt = GetComponentInChildren<Text>();
        }
    }

    public void Setup(string quest, int indx, int nAnswer = 1)
    {
        questionTxt.text = quest;
        nAnswers = nAnswer;
        index = indx;
    }

    public void OnDrop(PointerEventData data)
    {
        if (data.pointerDrag.GetComponent<RQNA_Dragger>())
        {
            RQNA_Dragger drag = data.pointerDrag.GetComponent<RQNA_Dragger>();
            if (index == drag.index)
            {
                // Set before the dragger's OnEndDrag runs, so that handler blanks the dragged text
                // instead of restoring it.
                drag.isAnswered = true;
                // Questions with several answers add a new text under QuestionPart for each
                // correct label. Single-answer questions write into the answer slot.
                if (nAnswers > 1)
                {
                    GameObject rr = Instantiate(textToSpawn, transform.Find("QuestionPart"));
                    rr.GetComponent<Text>().text = drag.thisAnswer.answerStr;
                }else
                {
                    anim.SetTrigger("CorrectAnswer");
                    answerTxt.text = drag.thisAnswer.answerStr;
                }
                RQNA_Manager.instance.CorrectAnswer();
            }else
            {
                anim.SetTrigger("WrongAnswer");
            }
        }
    }
}
