/*
 * One dialog line: subtitle, audio, speaker id and side, plus its question's answers.
 */
using UnityEngine;

[System.Serializable]
public class A10D1DialogClass
{
    public string dialogSubtitle;

    public bool isAnnouncer;

    public AudioClip dialogAudio;

    public A10D1QuestionClass question;

    public int charId;

    public bool leftTalking;

}
