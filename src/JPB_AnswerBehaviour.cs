/*
 * Inspector or code data for one answer choice; a new answer counts as wrong unless c is true.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class JPB_AnswerBehaviour
{
    public string answerText;
    public bool isCorrect;

    public JPB_AnswerBehaviour(string a, bool c = false)
    {
        answerText = a;
        isCorrect = c;
    }
}
