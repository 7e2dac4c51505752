/*
 * Turns each clickable map point into a one-shot trigger that hands its own question to the
 * question manager, then plays a disappear animation and locks itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class A19M_MapPoints : MonoBehaviour
{

    public A19M_QuestionClass question;

    Button thisBtn;
    Animator anim;

    public void Awake()
    {
        thisBtn = GetComponent<Button>();
        thisBtn.onClick.AddListener(HandleClick);
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// Disabling interactable after sending means a point can open its question only once.
    /// </summary>
    public void HandleClick()
    {
        A19M_Questionmanager.instance.ReceiveQuestion(question);
        anim.SetTrigger("Dissapear");
        thisBtn.interactable = false;
    }
   
}



/// <summary>
/// Inspector data for one question: its text and the answers whose isCorrect flags decide the
/// result.
/// </summary>
[System.Serializable]
public class A19M_QuestionClass
{
    public string questionString;
    public List<A19M_AnswerClass> answers = new List<A19M_AnswerClass>();
}
