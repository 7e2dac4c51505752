/*
 * A serialized answer entry. order is handed to a dragger and must equal the order of the blank it
 * fills.
 */
using UnityEngine;

[System.Serializable]
public class LGB_AnswerClass
{
    [SerializeField]
    public string answer;
    [SerializeField]
    public bool isCorrect;
    [SerializeField]
    public int order;
}
