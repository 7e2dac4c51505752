/*
 * Moves the camera between the globe view at (0, 1, -10) and the question view at (-3.5, 1, -10),
 * and fills the country panel. SelectCountry and GoBackToWorld start the pans and set the static
 * canMove flag, which RotateGlobo and EndBtnControl read. Every public entry returns at once while
 * Video_Controller.playingVideo is set. WatchVideo passes the movie name that FocusObject stored
 * here on to Video_Controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class Controller_Game_Globe : MonoBehaviour
{
    public static Controller_Game_Globe instance;
    public string movie;

    public  VideoPlayer videoPlayer;

    public static bool canMove = true;
    void Awake()
    {
        instance = this;
    }

    #region GoBack
    public void GoBackToWorld()
    {
        if (Video_Controller.playingVideo)
        {
            return;
        }
        // Stopping the running pan keeps two coroutines from pulling the camera toward different
        // targets.
        StopAllCoroutines();
        StartCoroutine(GoBackCor());
    }
    IEnumerator GoBackCor()
    {
        Transform camera = GameObject.Find("Main Camera").GetComponent<Transform>();
        Vector3 target = new Vector3(0, 1, -10);
        float speed = .25f;
        GameObject.Find("Canvas - Questions").GetComponent<Animator>().SetBool("show", false);
        // MoveTowards lands exactly on target once the remaining distance is no more than speed,
        // which ends the loop; speed falls by 0.01 per physics step from 0.25 to about 0.08, so
        // the pan slows as it goes.
        while (camera.position != target)
        {
            if (speed > .08f)
            {
                speed -= 0.01f;
            }
            else
            {
                Debug.Log("Reached");
            }
            camera.position = Vector3.MoveTowards(camera.position, target, speed);
            yield return new WaitForFixedUpdate();
        }
        GameObject.Find("CanvasGame").GetComponent<Animator>().SetBool("point", true);
        // Rotation is allowed again only after the camera has fully returned.
        canMove = true;
        GameObject.Find("BtnGoBack").GetComponent<Button>().interactable = false;

    }
    #endregion

    #region SelectCountry
    public void SelectCountry()
    {
        if (Video_Controller.playingVideo)
        {
            return;
        }
        // timePoint counts how long the button has been held, so only a press shorter than 0.125 s
        // counts as a selection; longer holds are globe drags.
        if (RotateGlobo.timePoint < .125f)
        {
            // Rotation is frozen before the pan starts, so the globe cannot be turned while the
            // camera moves.
            canMove = false;
            StopAllCoroutines();
            StartCoroutine(SelectCountryCoroutine());
        }
    }
    IEnumerator SelectCountryCoroutine()
    {
        Transform camera = GameObject.Find("Main Camera").GetComponent<Transform>();
        Vector3 target = new Vector3(-3.5f, 1, -10);
        float speed = .25f;
        GameObject.Find("CanvasGame").GetComponent<Animator>().SetBool("point", false);
        GameObject.Find("Canvas - Questions").GetComponent<Animator>().SetBool("show", true);
        while (camera.position != target)
        {
            if (speed > .08f)
            {
                speed -= 0.01f;
            }
            camera.position = Vector3.MoveTowards(camera.position, target, speed);
            yield return new WaitForFixedUpdate();
        }
        GameObject.Find("BtnGoBack").GetComponent<Button>().interactable = true;
    }
    #endregion

    #region SetInfo
    public void SetInfo(string image, string name, bool visited)
    {
        if (Video_Controller.playingVideo)
        {
            return;
        }
        GameObject.Find("Bandeira").GetComponent<Image>().sprite = GamesResourcesFinder.instance.AskForImage(image);
        GameObject.Find("NomePais").GetComponent<Text>().text = name;
        // visited comes from the point's watchedThis flag and only changes the prompt.
        if (visited)
        {
            GameObject.Find("VisitarTxt").GetComponent<Text>().text = "Where are you from? Visit again";
        }
        else
        {
            GameObject.Find("VisitarTxt").GetComponent<Text>().text = "Where are you from?";
        }
    }
    #endregion

    public void WatchVideo()
    {
        if (Video_Controller.playingVideo)
        {
            return;
        }
        // The movie name must already have been set by FocusObject when a point entered focus.
        Video_Controller vidcontroller = Video_Controller.instance;
        vidcontroller.videostr = movie;
        vidcontroller.StartVideo();
    }
}
