/*
 * Serializable question: the prompt text and its answers, one per button.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ImgA_Question 
{
    public string questionStr;
    public List<ImgA_AnswerClass> answers = new List<ImgA_AnswerClass>();

}
