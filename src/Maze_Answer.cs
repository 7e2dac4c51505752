/*
 * Answer zone in the maze: when the Player collider enters while canActivate is set, a correct
 * answer moves the manager to the next question and anything else restarts the level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Maze_Answer : MonoBehaviour
{
    public string thisAnswer;
    Text thisText;

    public bool isCorrect;
    public bool canActivate;

    private bool alreadySentR = false;

    public void Awake()
    {
        alreadySentR = false;
        canActivate = false;
    }
    public void Setup(string answer, bool correct)
    {
        thisAnswer = answer;
        isCorrect = correct;
        if(!thisText)
        {
            thisText = GetComponentInChildren<Text>();
        }
        thisText.text = thisAnswer;
    }
    public void UpdateText()
    {
        if(!thisText)
        {
            thisText = GetComponentInChildren<Text>();
        }
        thisText.text = thisAnswer;
    }
    public void OnTriggerEnter2D(Collider2D col)
    {
        if(!canActivate || col.name != "Player")
        {
            return;
        }
        // A correct answer reports once; a wrong one, or a correct one touched again before
        // ResetThis clears alreadySentR, calls Restart.
        if(isCorrect && !alreadySentR)
        {
            Maze_Manager.instance.ChangeQuestion();
            alreadySentR = true;
        }else
        {
            Maze_Manager.instance.Restart();
            alreadySentR = true;
        }
    }
    public void ResetThis()
    {
        alreadySentR = false;
    }
}
