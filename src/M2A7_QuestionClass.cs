/*
 * Serializable pairing of a question image with the one answer that matches it.
 */
using UnityEngine;

[System.Serializable]
public class M2A7_QuestionClass
{
    public Sprite questionSprite;
    public M2A7_AnswerClass answer;
}
