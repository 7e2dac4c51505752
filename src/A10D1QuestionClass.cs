/*
 * A question is just its list of answer options.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class A10D1QuestionClass
{
    public List<A10D1AnswerClass> answers = new List<A10D1AnswerClass>();
}
