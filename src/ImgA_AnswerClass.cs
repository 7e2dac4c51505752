/*
 * Serializable data for one answer: its image and whether it is correct.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ImgA_AnswerClass 
{
    public bool isCorrect;
    public Sprite spr;
}
