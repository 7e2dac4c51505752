/*
 * Plays the video named in videostr full size and reports when it ends. StartVideo scales the
 * object up and sets the static playingVideo, which makes Controller_Game_Globe ignore input. The
 * coroutine waits for preparation, plays until the player stops, then resets the video, calls
 * FocusObject.EndedWatching and scales the object back to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

public class Video_Controller : MonoBehaviour
{
    public string videostr;

    public static Video_Controller instance;

    public static bool playingVideo;

    void Awake()
    {
        instance = this;
    }
    public void StartVideo()
    {
        transform.localScale = new Vector3(1, 1, 1);
        StartCoroutine(videoPlaying());
    }
    IEnumerator videoPlaying()
    {

        playingVideo = true;

        VideoPlayer video = GetComponent<VideoPlayer>();
        // GamesResourcesFinder turns the stored name into the URL to play.
        video.url = GamesResourcesFinder.instance.AskForVideo(videostr);
        yield return new WaitForEndOfFrame();
        Debug.Log("Got Here");
        while (!video.isPrepared)
        {
            yield return new WaitForEndOfFrame();
        }

        video.Play();
        video.time = 0;
        yield return new WaitForEndOfFrame();
        
        while (video.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("Then Here");
        video.Stop();
        video.time = 0;
        EndVideo();
        // playingVideo is cleared only after EndVideo has marked the point watched.
        playingVideo = false;
    }
    void EndVideo()
    {
        FocusObject.instance.EndedWatching();
        transform.localScale = new Vector3(0, 0, 0);
    }
}
