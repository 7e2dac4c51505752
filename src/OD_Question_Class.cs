/*
 * Serializable quiz data: a question text with its answers, each answer holding its label and
 * whether it counts as correct.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class OD_Question_Class
{
    public string questionTxt;

    public List<OD_Answer_Class> answers = new List<OD_Answer_Class>();

}

[System.Serializable]
public class OD_Answer_Class
{
    public string answerTxt;
    public bool isCorrect;
}
