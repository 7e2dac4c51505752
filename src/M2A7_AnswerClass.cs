using UnityEngine;

/// <summary>
/// The dropper compares answers by reference, so each question must own its own instance.
/// </summary>
[System.Serializable]
public class M2A7_AnswerClass
{
    public string answer;
    public int index; //used just for universal identification
}
