/*
 * Serializable data pairing one answer's text with a flag marking it correct.
 */
using UnityEngine;

[System.Serializable]
public class GameAula7AnswerBehaviour
{
    public string answerText;
    public bool isCorrect;
}
