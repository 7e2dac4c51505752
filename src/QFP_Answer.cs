/*
 * Serializable answer text with a flag marking whether it is correct.
 */
using UnityEngine;

[System.Serializable]
public class QFP_Answer
{
    public string answer;
    public bool isCorrect;
}
