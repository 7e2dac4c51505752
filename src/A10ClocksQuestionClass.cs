/*
 * One clock question: its clip, hands prefab and expected digits.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class A10ClocksQuestionClass
{
    public AudioClip questionAudioClip;

    public GameObject handsPosition;

    public List<int> questionHour = new List<int>();
}
