/*
 * Shows one multiple-choice question. SetupThis fills the text and image and spawns one answer
 * object per answer, each told its index and this owner. Answer objects report clicks through
 * ReceiveAnswer, which keeps a single pick and moves the highlight. RevealCorrectAnswer then stops
 * further picking, marks every wrong option and colours the question green or red by the pick.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QFP_QuestionObject : MonoBehaviour
{
    public Text questionText;
    public Image questionImage;
    public Transform answersTransform;
    public GameObject answerPrefab;

    private QFP_Question thisQuestion;
    private List<QFP_AnswerObject> answerObjects = new List<QFP_AnswerObject>();
    private QFP_Answer pickedAnswer;
    /// <summary>
    /// -1 means nothing picked yet; otherwise it indexes answerObjects.
    /// </summary>
    private int pickedId = -1;
    private bool revealed;

    public void SetupThis(QFP_Question q)
    {
        thisQuestion = q;
        questionText.text = q.question;
        questionImage.sprite = q.thisImage;
        for (int i = 0; i < q.answers.Count; i++)
        {
            QFP_AnswerObject a = Instantiate(answerPrefab, answersTransform, false).GetComponent<QFP_AnswerObject>();
            a.SetupThis(i, q.answers[i], this);
            answerObjects.Add(a);
        }
    }

    public void ReceiveAnswer(QFP_Answer a, int id)
    {
        if (revealed)
            return;
        if (pickedId != -1)
            answerObjects[pickedId].Unpick();
        pickedAnswer = a;
        pickedId = id;
        answerObjects[id].Picked();
    }

    public QFP_Answer TransmitAnswer()
    {
        return pickedAnswer != null ? pickedAnswer : new QFP_Answer();
    }

    public void RevealCorrectAnswer()
    {
        revealed = true;
        for (int i = 0; i < answerObjects.Count; i++)
        {
            // Indices line up because SetupThis built answerObjects in the same order as
            // q.answers.
            if (!thisQuestion.answers[i].isCorrect)
                answerObjects[i].ShowIfWrong();
        }
        questionText.color = TransmitAnswer().isCorrect ? Color.green : Color.red;
    }
}
