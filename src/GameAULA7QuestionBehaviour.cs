/*
 * Serializable question data: a title, an optional image and a list of answers that starts empty
 * rather than null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameAula7QuestionBehaviour
{
    public string questionTitle;
    public Sprite questionImage;
    public List<GameAula7AnswerBehaviour> answersQuestion = new List<GameAula7AnswerBehaviour>();
}
