/*
 * One answer option: its shown text and whether it is correct.
 */
using UnityEngine;


[System.Serializable]
public class A10D1AnswerClass
{
    public string answer;

    public bool isCorrect;
}
