using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the data ControllerQuestions reads. Each QuestionInfo holds the enunciado text, shown only
/// when hasTitle is set, four choice labels, and rightAnswer as the 1-based number of the correct
/// choice.
/// </summary>
public class Questions : MonoBehaviour
{
    [SerializeField]
    public List<QuestionInfo> questions;
    public bool hasTitle;
    [System.Serializable]
    public class QuestionInfo
    {
        public string enunciado;
        public string question1;
        public string question2;
        public string question3;
        public string question4;
        public int rightAnswer;
    }
   
}
