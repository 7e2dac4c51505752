/*
 * Serializable answer entry: the displayed text plus a flag marking it correct.
 */
using UnityEngine;

[System.Serializable]
public class M2A2G4_AnswerClass
{
    public string answerStr;
    public bool isCorrect;
}
