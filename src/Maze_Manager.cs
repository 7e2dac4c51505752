/*
 * Drives the maze quiz: it shows each question as a title over the current level, swaps in the
 * next level prefab after a correct answer and resets the level after a wrong one. Maze_Answer
 * calls ChangeQuestion or Restart through the static instance; both set presentation animator
 * triggers and then run a timed coroutine that ends with ByePresentation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Maze_Manager : MonoBehaviour
{
    public static Maze_Manager instance;
    public int currentIndex;
    
    Text titleTxt;
    Text feedbackTxt;
    
    public List<GameObject> levels = new List<GameObject>();
    public List<string> questions = new List<string>();
    
    Maze_Player player;
    Maze_Level currentLevel;
    Animator anim;

    public bool canPlay;
    public void Awake()
    {
        instance = this;
        anim = GetComponent<Animator>();
        currentLevel = GameObject.Find("Level").GetComponent<Maze_Level>();
        player = GameObject.Find("Player").GetComponent<Maze_Player>();

        titleTxt = GameObject.Find("TitleText").GetComponent<Text>();
        feedbackTxt = GameObject.Find("FeedbackText").GetComponent<Text>();

        anim.SetTrigger("DoPresentation");
        StartCoroutine(FirstLevel());
        GameControl.instance.StartedGame();
    }
    public void ChangeQuestion()
    {
        currentIndex++;
        // levels is indexed like questions, and question 0 uses the scene object named Level, so
        // levels[0] is never instantiated here.
        if(currentIndex < questions.Count)
        {
            anim.SetTrigger("DoPresentation");

            feedbackTxt.text = "Correct! Next Question";
            titleTxt.text = questions[currentIndex];

            anim.SetTrigger("ShowFeedback");
            anim.SetTrigger("ShowTitle");
            StartCoroutine(WaitToSetCL());
        }else
        {
            GameControl.instance.FinishGame(false);
        }

    }
    public void StartStage()
    {
        currentLevel.GetComponent<Maze_Level>().StartLevel();
    }
    public void Restart()
    {
        anim.SetTrigger("DoPresentation");
        feedbackTxt.text = "Try again";
        anim.SetTrigger("ShowFeedback");
        StartCoroutine(WaitToRestart());
    }
    IEnumerator WaitToRestart()
    {
        player.canMove = false;
        // WaitForSeconds uses scaled time; the player stays frozen for these 3 seconds, and then
        // RestartLevel returns it to the spawn point.
        yield return new WaitForSeconds(3);
        currentLevel.RestartLevel();
        anim.SetTrigger("ByePresentation");
    }
    IEnumerator WaitToSetCL()
    {
        yield return new WaitForSeconds(1);
        Destroy(currentLevel.gameObject);
        yield return new WaitForEndOfFrame();
        Maze_Level nextLevel = Instantiate(levels[currentIndex],Vector3.zero,Quaternion.Euler(0,0,0),transform).GetComponent<Maze_Level>();
        // Gives the new level the name Level, the same name the scene's first level carries.
        nextLevel.name = "Level";
        yield return new WaitForSeconds(4);
        // The new level's Awake already ran during Instantiate, freezing the player and aiming its
        // enemies at it.
        currentLevel = nextLevel;
        anim.SetTrigger("ByePresentation");
    }
    IEnumerator FirstLevel()
    {
        yield return new WaitForSeconds(1);
        titleTxt.text = questions[currentIndex];
        anim.SetTrigger("ShowTitle");
        yield return new WaitForSeconds(4);
        anim.SetTrigger("ByePresentation");
    }

}
