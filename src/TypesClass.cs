/*
 * Declares serializable data types nested in an otherwise empty MonoBehaviour. Questions groups an
 * enunciado text and optional image, four option strings each paired with a photo id and an
 * integer answer id, a rightQuestion integer, and media and answeredRight flags. Animations has no
 * fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TypesClass : MonoBehaviour
{
    [System.Serializable]
    public class Questions
    {
        public string enunciado;
        public bool hasmediaEnunciado;
        public string enunciadoImg;
        public string op1;
        public string op2;
        public string op3;
        public string op4;
        public string photoId1;
        public string photoId2;
        public string photoId3;
        public string photoId4;
        public int answerid1;
        public int answerid2;
        public int answerid3;
        public int answerid4;
        public int rightQuestion;
        public bool hasmedia;
        public bool answeredRight;
    }
    [System.Serializable]
    public class Animations
    {
    }
}
