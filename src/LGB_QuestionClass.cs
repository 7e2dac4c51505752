/*
 * A serialized question. The text uses '*' for blanks and '+' for line breaks. multiAnswer means
 * every answer must be placed before the question counts as solved.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LGB_QuestionClass
{
    [SerializeField]
    public string question;
    [SerializeField]
    public List<LGB_AnswerClass> answers;
    [SerializeField]
    public bool multiAnswer;
}
