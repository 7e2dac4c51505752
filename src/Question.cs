/*
 * A serialized picture question. answers gives one label per button, and correctAnswer is compared
 * with the 0-based button index.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Question
{
    [SerializeField]
    public Sprite thisQuestionSprite;
    [SerializeField]
    public List<string> answers;
    [SerializeField]
    public int correctAnswer;


}
