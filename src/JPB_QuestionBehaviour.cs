/*
 * Data for one question: text, an optional image and its answer choices.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class JPB_QuestionBehaviour
{
    public string questionText;
    public Sprite questionImage;
    public JPB_AnswerBehaviour[] answers;
}
