/*
 * Runs a five-stage reveal game. Each buttonAction call uncovers the current stage's image by
 * changing its colour. Two seconds later, stage advances and the active object switches to the
 * next one. After the fifth stage, the game is reported finished through GameControl. Awake resets
 * the statics and starts WaitToDIE.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
public class ControllerShadows : MonoBehaviour
{
    public Image image1, image2, image3, image4, image5;
    public GameObject go1, go2, go3, go4, go5;
    public static bool finishedGame;
    public static bool ended;

    /// <summary>
    /// Holds 1 to 5 during play and reaches 6 after the last stage.
    /// </summary>
    public static int stage;
    // Set while a stage waits to advance, so a second press in that time is ignored.
    bool avancando;


    private void Awake()
    {
        ended=false;
        finishedGame=false;   
        stage = 1;
        StartCoroutine(WaitToDIE());
        GameControl.instance.StartedGame();
    }
    private void Update()
    {
        
    }
    public void buttonAction()
    {
        if (avancando)
        {
            return;
        }
        if (stage == 1)
        {
            image1.color = new Color(255,255,255);
            // HideImages reads stage only after its own wait, so it uses whatever value stage has
            // at that time.
            StartCoroutine(HideImages(2));
            StartCoroutine(NextStage(2));
        }
        else if (stage == 2)
        {
            image2.color = new Color(255, 255, 255);
            StartCoroutine(HideImages(2));
            StartCoroutine(NextStage(2));
        }
        else if (stage == 3)
        {
            image3.color = new Color(255, 255, 255);
            StartCoroutine(HideImages(2));
            StartCoroutine(NextStage(2));
        }
        else if (stage == 4)
        {
            image4.color = new Color(255, 255, 255);
            StartCoroutine(HideImages(2));
            StartCoroutine(NextStage(2));
        }
        else if (stage == 5)
        {
            // The last stage has no HideImages call because there is no sixth object to show.
            image5.color = new Color(255, 255, 255);
            StartCoroutine(NextStage(2));
        }
    }

    IEnumerator NextStage(float time)
    {
        avancando = true;
        yield return new WaitForSeconds(time);
        stage++;
        avancando = false;
        // Reaching 6 means all five stages are done. win passes false to GameControl.FinishGame.
        if (stage == 6)
        {
            win();
        }
    }
    IEnumerator HideImages(float time)
    {
        yield return new WaitForSeconds(time);
        if (stage == 1)
        {
            go1.SetActive(false);
            go2.SetActive(true);
        }
        if (stage == 2)
        {
            go2.SetActive(false);
            go3.SetActive(true);
        }
        if (stage == 3)
        {
            go3.SetActive(false);
            go4.SetActive(true);
        }
        if (stage == 4)
        {
            go4.SetActive(false);
            go5.SetActive(true);
        }
    }
    void win()
    {
        GameControl.instance.FinishGame(false);
    }
    /// <summary>
    /// After half a real-time second, it hides go2 to go5 so only go1 stays visible. HideImages
    /// then turns them on one at a time.
    /// </summary>
    IEnumerator WaitToDIE(){
        yield return new WaitForSecondsRealtime(0.5f);
        go2.SetActive(false);
        go3.SetActive(false);
        go4.SetActive(false);
        go5.SetActive(false);

    }
}
