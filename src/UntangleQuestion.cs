/*
 * Serializable sentence whose questionStr holds fragments separated by '%'. Each entry in answers
 * holds a fragment's text and its position in the sentence; UntangleManager fills the list at
 * startup.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UntangleQuestion
{
    public string questionStr;

    public List<UntangleAnswer> answers = new List<UntangleAnswer>();

    [System.Serializable]
    public class UntangleAnswer
    {
        public string answer;
        /// <summary>
        /// Zero-based position in the sentence that UntangleDrop compares with its currentIndex.
        /// </summary>
        public int order;

        public UntangleAnswer(string a, int o)
        {
            answer = a;
            order = o;
        }
    }
}
