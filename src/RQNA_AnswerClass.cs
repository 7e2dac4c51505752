/*
 * Serializable holder for the text of one draggable answer label.
 */
using UnityEngine;

[System.Serializable]
public class RQNA_AnswerClass
{
    public string answerStr;
}
