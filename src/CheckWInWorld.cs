/*
 * Counts collected flags and finishes the game through GameControl once the count reaches the
 * number of children under flagsContainer.
 */
using UnityEngine;
using UnityEngine.UI;
public class CheckWInWorld : MonoBehaviour
{
    public static bool finishedGame = false;
    public static bool ended = false;
    Animator WinPanel;

    int pointstoWin;

    int currentPoints = 0;

    public GameObject flagsContainer;

    public AudioSource audio;

    void Awake()
    {
        ended = false;
        finishedGame = false;
        // Read only once, in Awake. With no children, the first AddPoints call finishes the game.
        pointstoWin = flagsContainer.transform.childCount;
        GameControl.instance.StartedGame();
        WinPanel = GameObject.Find("YouWinPanel").GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void AddPoints()
    {
        currentPoints += 1;

        // Because this uses >=, calls after the target is reached call win() again.
        if(currentPoints >= pointstoWin)
        {
            ended = true;
            finishedGame = true;
            win();
        }
    }

    void win()
    {
        GameControl.instance.FinishGame(false);
    }

}
