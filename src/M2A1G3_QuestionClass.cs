/*
 * Holds one question's text and the answers that M2A1G3_Dropper.Setup accepts for it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

[System.Serializable]
public class M2A1G3_QuestionClass
{
    public string questionString;
    public List<M2A1G3_AnswerClass> thisAnswer = new List<M2A1G3_AnswerClass>();
}
