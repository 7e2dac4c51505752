/*
 * Tracks a three-stage drag game. Pieces call AddPoints for each correct placement. Update shows
 * stage 2 at one point and stage 3 at two, and at three sets the static and GameControl finished
 * flags. Start resets these flags because static fields keep their values across scene loads.
 */
using UnityEngine;

public class CheckGameAudio : MonoBehaviour
{


    public static bool finishedGame = false;
    public static bool ended = false;

    int index;

    Animator WinPanel;
    int pointstoWin = 0;
    int currentPoints = 0;
    public GameObject tutorial;
    public GameObject stage1;
    public GameObject stage2;
    public GameObject stage3;
    public AudioSource audio;


    // Start is called before the first frame update
    void Start()
    {
        ended = false;
        finishedGame = false;
        stage2.SetActive(false);
        stage3.SetActive(false);
        GameControl gameControl = GameObject.Find("GameControl").GetComponent<GameControl>();
        gameControl.ended = false;
        gameControl.finishedGame = false;
        gameControl.failedGame = false;
        // One point per stage, so three points win.
        pointstoWin = 3;
        Debug.Log(pointstoWin);
    }

    // Update is called once per frame
    void Update()
    {
        // This runs every frame, so once three points are reached Win is called again on each
        // later frame.
        if (currentPoints == pointstoWin)
        {
            ended = true;
            finishedGame = true;
            Win();
        }
        
        // These checks also repeat every frame while the count stays at 1 or 2. Setting the same
        // active state again changes nothing.
        if(currentPoints == 1)
        {
            stage1.SetActive(false);
            stage2.SetActive(true);


        }

        if(currentPoints == 2)
        {
            stage2.SetActive(false);
            stage3.SetActive(true);


        }




    }

    public void AddPoints()
    {
        currentPoints = currentPoints + 1;
    }

    void Win()
    {
        GameControl gameControl = GameObject.Find("GameControl").GetComponent<GameControl>();
        gameControl.finishedGame = true;
        
    }

    public void ExitTutorial()
    {
        audio.Play();
    }
}
