/*
 * Serializable question text with its answer list and an optional image.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class QFP_Question
{
    public string question;
    public List<QFP_Answer> answers;
    public Sprite thisImage;
}
