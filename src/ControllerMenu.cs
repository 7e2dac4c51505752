/*
 * Runs the order screen. Every frame it maps the chosen food and drink label texts to prices and
 * shows their sum. Once both labels are filled, it turns on the playAudio object. ButtonAudio
 * plays every clip in turn and then marks the game finished on GameControl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ControllerMenu : MonoBehaviour
{
    public Text food;
    public Text drink;
    public Text price;

    public float foodprice;
    public float drinkprice;

    /// <summary>
    /// Static, so other classes can read the total. It is reset to 0 in Start.
    /// </summary>
    public static float pricecommand;
    public GameObject playAudio;

    public AudioSource audioSource;
    public AudioClip[] audioClips;
    public static bool finishedGame;
    public static bool ended;

    void Start()
    {
        ended=false;
        finishedGame=false;   
         // Resets the flags on the GameControl found by name, so flags left over from an earlier
         // game do not carry into this one.
         GameControl c = GameObject.Find("GameControl").GetComponent<GameControl>();
        c.ended = false;
        c.finishedGame = false;    
        c.failedGame = false;  
        pricecommand = 0;
        playAudio.SetActive(false);
    }
    private void Update()
    {
        CheckPrice();
        Soma();
        // Once activated here, playAudio is not switched off again by this class.
        if (food.text != "" && drink.text != "")
        {
            playAudio.SetActive(true);
        }
    }
    void Soma()
    {
        // For example, DOUBLE X at 14 plus Cola at 3.99 gives a total near 17.99.
        pricecommand = foodprice + drinkprice;
        price.text = "$" +(pricecommand.ToString());
    }
    void CheckPrice()
    {
        // Matches are exact and case-sensitive. Text that matches no entry leaves foodprice at its
        // previous value.
        if (food.text == "X-BURGUER")
        {
            foodprice = 12;
        }
        if (food.text == "X-BURGUER BACON")
        {
            foodprice = 13;
        }
        if (food.text == "DOUBLE X")
        {
            foodprice = 14;
        }
        if (food.text == "X-BURGUER TRIPLE")
        {
            foodprice = 14.50f;
        }
        if (food.text == "An Original Cheese")
        {
            foodprice = 15;
        }
        if (food.text == "A Hot Dog")
        {
            foodprice = 7f;
        }
        if (food.text == "A Chicken Sandwich")
        {
            foodprice = 7.50f;
        }
        if (food.text == "An Italian Sausage")
        {
            foodprice = 8f;
        }
        if (food.text == "A Grilled Cheese")
        {
            foodprice = 9f;
        }


        // drinkprice likewise stays unchanged until the label matches a listed drink.
        if (drink.text == "Cola")
        {
            drinkprice = 3.99f;
        }

        if (drink.text == "Lemon Tea")
        {
            drinkprice = 4;
        }

        if (drink.text == "Coffee")
        {
            drinkprice = 2;
        }

        if (drink.text == "Ice Water")
        {
            drinkprice = 2.15f;
        }

        if (drink.text == "Orange Juice")
        {
            drinkprice = 3.75f;
        }


    }

    public void ButtonAudio()
    {
        StartCoroutine(playAudioSequentially(5));
    }

    /// <summary>
    /// The first yield delays playback by one frame. While a clip plays, the loop checks again
    /// every wait seconds of scaled time, so the next clip can start up to five seconds after the
    /// previous one ends. With no clips, win runs after that one frame.
    /// </summary>
    IEnumerator playAudioSequentially(int wait)
    {
        yield return null;

        for (int i = 0; i < audioClips.Length; i++)
        {
            audioSource.clip = audioClips[i];
            audioSource.Play();

            while (audioSource.isPlaying)
            {
                yield return new WaitForSeconds(wait);
            }
        }
        win();
    }
    void win()
    {
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }
}
