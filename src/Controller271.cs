/*
 * Steps through a fixed list of stage objects. Awake shows only the first stage, hides btn2 and
 * sets the static instance that buttons use to call NextStage. Each NextStage raises the static
 * stage counter and shows the matching stage. Stage 2 also swaps btn1 for btn2 and plays its
 * sound. At 4, Update calls Win every frame.
 */
using UnityEngine;

public class Controller271 : MonoBehaviour
{
    public GameObject[] stages;
    static int estagio = 0;
    public static  Controller271 instance;
    public GameObject btn1;
    public GameObject btn2;
    public AudioSource Audiobtn2;



    public static bool finishedGame = false;
    public static bool ended = false;
    void Awake()
    {

        instance = this;



        ended = false;
        finishedGame = false;
        // estagio is static, so a reloaded scene would otherwise start at the old stage.
        estagio = 0;

        for (int i = 0; i < stages.Length; i++)
        {
            stages[i].SetActive(false);
        }
        // Stage 0 is shown after all are hidden, so at least one entry is required.
        stages[0].SetActive(true);
        btn2.SetActive(false);
        GameControl.instance.StartedGame();

    }

    void Update()
    {
        if(estagio == 4)
        {
            Win();
        }
    }
    public void Win()
    {
        GameControl gameControl = GameObject.Find("GameControl").GetComponent<GameControl>();
        ended = true;
        finishedGame = true;
        gameControl.finishedGame = true;


    }
    public void NextStage()
    {

        // A counter of 5 or more is set back to 4 before the increment, so it never goes above 5.
        if (estagio >= 5)
        {
            estagio = 4;
        }
        estagio = estagio + 1;

        // On the fourth call, 3 becomes 4 and no branch matches; Update's check then calls Win.
        if(estagio == 1)
        {
            stages[0].SetActive(false);
            stages[1].SetActive(true);

        } else if(estagio == 2)
        {
            btn1.SetActive(false);
            btn2.SetActive(true);

            Audiobtn2.Play();

            stages[1].SetActive(false);
            stages[2].SetActive(true);

        } else if (estagio == 3)
        {
            stages[2].SetActive(false);
            stages[3].SetActive(true);
        }
    }
    
  

}
