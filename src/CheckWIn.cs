using System.Collections;
using UnityEngine;

/// <summary>
/// Counts correctly placed flags. The win is reported 4 s after the count reaches pointstoWin.
/// </summary>
public class CheckWIn : MonoBehaviour
{
    //Gets points from correct flags, and sets the win when reaching x points
    public static bool finishedGame;
    public static bool ended;
    int index = 0;

    public int pointstoWin;

    public int currentPoints;

    public GameObject flagsContainer;

    public GameObject tutorial;

    
    void Awake()
    {
        ended = false;
        finishedGame = false;
        
        // Always 4, whatever value is set in the inspector.
        pointstoWin = 4;

        Debug.Log(pointstoWin);

        // Resets the shared GameControl flags when the scene loads. The scene needs an object
        // named GameControl.
        GameControl controle = GameObject.Find("GameControl").GetComponent<GameControl>();
        controle.ended = false;
        controle.finishedGame = false;
        controle.failedGame = false;

    }

    //Add points and if reache points to win, wait a bit then wins
    public void AddPoints()
    {
        currentPoints++;
        // Uses == rather than >=, so only the point that reaches the target starts the win timer.
        if(currentPoints == pointstoWin)
        {
            StartCoroutine(espera(4));
        }
    }

    void win()
    {
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }
    void Lost()
    {
        GameObject.Find("GameControl").GetComponent<GameControl>().failedGame = true;
    }

    //Destroys the tutorial
    public void FinalButton()
    {
        Destroy(tutorial);
    }

    IEnumerator espera(float wait)
    {
        yield return new WaitForSeconds(wait);
        win();
    }
}
