/*
 * A draggable answer word, whether it belongs in a blank, and which blank it fills.
 */
using UnityEngine;

[System.Serializable]
public class A9GAnswerClass
{
    public string answer;
    public bool isCorrect;
    public int indexToSet;
}
