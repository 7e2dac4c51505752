/*
 * Runs a seven-stage number quiz in which each stage asks for a numeral in Number and its English
 * spelling in Extense. The static stage is the shared state: Start sets it to 0 and starts
 * NextStage, which after one real-time second raises it to 1. Check compares both texts against
 * the fixed pair for the current stage, plays the right or wrong sound, and on a match starts
 * NextStage again. Update reads stage every frame to swap the stage banners, and a right answer at
 * stage 7 flags the win on GameControl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ControllerCasino : MonoBehaviour
{
    //Controls the game, level and win conditions
    public static bool finishedGame;
    public static bool ended;
    int index = 0;
    Text number;
    Text extense;

    public Sprite[] sprites;
    /// <summary>
    /// Static, so its value lasts across scene loads until Start sets it back to 0.
    /// </summary>
    static public int stage;

    public GameObject stage1;
    public GameObject stage2;
    public GameObject stage3;
    public GameObject stage4;
    public GameObject stage5;
    public GameObject stage6;
    public GameObject stage7;

    Animator alavanca_Anim;

    //audio
    AudioSource button;

    //sounds
    public AudioClip correct;
    public AudioClip wrong;

    // Start is called before the first frame update
    void Start()
    {
        ended = false;
        finishedGame = false;

        GameControl controle = GameObject.Find("GameControl").GetComponent<GameControl>();
        controle.ended = false;
        controle.finishedGame = false;
        controle.failedGame = false;

        stage = 0;

        // The wait inside NextStage means stage is still 0 while Start finishes the lookups below,
        // and it turns 1 a second later.
        StartCoroutine(NextStage());

        Debug.Log(stage);

        number = GameObject.Find("Number").GetComponent<Text>();
        extense = GameObject.Find("Extense").GetComponent<Text>();

        alavanca_Anim = GameObject.Find("alavanca").GetComponent<Animator>();

        // Only stage1 is left active, as the banner for the first stage.
        stage2.SetActive(false);
        stage3.SetActive(false);
        stage4.SetActive(false);
        stage5.SetActive(false);
        stage6.SetActive(false);
        stage7.SetActive(false);

        button = GameObject.Find("CheckButton").GetComponent<AudioSource>();

    }

    // Update is called once per frame
    void Update()
    {
        //Show corresponding banner 
        if(stage == 2)
        {
            // The branch runs every frame while the stage holds, but setting the same active
            // states again changes nothing; each branch hides only the banner just before it.
            stage1.SetActive(false);
            stage2.SetActive(true);
        }
        else if (stage == 3)
        {
            stage2.SetActive(false);
            stage3.SetActive(true);
        }
        else if (stage == 4)
        {
            stage3.SetActive(false);
            stage4.SetActive(true);
        }
        else if (stage == 5)
        {
            stage4.SetActive(false);
            stage5.SetActive(true);
        }
        else if (stage == 6)
        {
            stage5.SetActive(false);
            stage6.SetActive(true);
        }
        else if (stage == 7)
        {
            stage6.SetActive(false);
            stage7.SetActive(true);
        }
    }

    //Simple code to verify if the answer is correct
    public void Check()
    {
        // The lever animation plays on every press, right or wrong.
        alavanca_Anim.SetTrigger("alavanca");
        if(stage == 1)
        {
            // The comparison is exact and case-sensitive, so "four" or "4 " fails.
            if (number.text == "4" && extense.text == "Four")
            {
                CorrectSound();
                Debug.Log("OK");
                StartCoroutine(NextStage());
            }
            else
            {
                WrongSound();
                Debug.Log("Wrong");

            }
        }
        // These are separate ifs, not else-ifs, but stage only changes a second later inside
        // NextStage, so a single press runs one branch.
        if(stage == 2)
        {
            if (number.text == "7" && extense.text == "Seven")
            {
                CorrectSound();
                Debug.Log("OK");
                StartCoroutine(NextStage());
            }
            else
            {
                WrongSound();
                Debug.Log("Wrong");

            }
        }
        if(stage == 3)
        {
            if (number.text == "9" && extense.text == "Nine")
            {
                CorrectSound();
                Debug.Log("OK");
                StartCoroutine(NextStage());
            }
            else
            {
                WrongSound();
                Debug.Log("Wrong");

            }
        }
        if(stage == 4)
        {
            if (number.text == "13" && extense.text == "Thirteen")
            {
                CorrectSound();
                Debug.Log("OK");
                StartCoroutine(NextStage());
            }
            else
            {
                WrongSound();
                Debug.Log("Wrong");

            }
        }
        if(stage == 5)
        {
            if (number.text == "25" && extense.text == "Twenty-Five")
            {
                CorrectSound();
                Debug.Log("OK");
                StartCoroutine(NextStage());
            }
            else
            {
                WrongSound();
                Debug.Log("Wrong");

            }
        }
        if(stage == 6)
        {
            if (number.text == "60" && extense.text == "Sixty")
            {
                CorrectSound();
                Debug.Log("OK");
                StartCoroutine(NextStage());
            }
            else
            {
                WrongSound();
                Debug.Log("Wrong");

            }
        }
        if(stage == 7)
        {
            if (number.text == "100" && extense.text == "One hundred")
            {
                CorrectSound();
                Debug.Log("OK");
                StartCoroutine(NextStage());
                // NextStage still runs and takes stage to 8 a second later; neither Update nor
                // Check has a branch for 8, so the seventh banner stays shown and later presses
                // only play the lever.
                ended = true;
                finishedGame = true;
                win();
            }
            else
            {
                WrongSound();
                Debug.Log("Wrong");

            }
        }
    }

    //Timer to go to next level after seeing the banner
    IEnumerator NextStage()
    {
        // The next stage is taken at the press, so a second press within the wait does not skip
        // one. Uses real time, so the delay is not affected by Time.timeScale.
        int proxima = stage + 1;
        yield return new WaitForSecondsRealtime(1f);
        stage = proxima;

    }

    //function to declare game win
    void win()
    {
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }

    //functions that plays correct and wrong suund effect
    void CorrectSound()
    {
        // All feedback goes through one AudioSource, so changing the clip and calling Play cuts
        // off any sound still playing.
        button.clip = correct;
        button.Play();
    }
    void WrongSound()
    {
        button.clip = wrong;
        button.Play();
    }

}
