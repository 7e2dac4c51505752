/*
 * Serializable question: prompt text, an optional image and an answer list that starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class M2A2G4_QuestionClass
{
    public string questionStr;
    public Sprite questionImage;

    public List<M2A2G4_AnswerClass> answers = new List<M2A2G4_AnswerClass>();
}
