/*
 * Serializable matching-lesson question: its text and the answers that belong to it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RQNA_QuestionClass
{
    public string questionStr;
    public List<RQNA_AnswerClass> answer = new List<RQNA_AnswerClass>();
}
