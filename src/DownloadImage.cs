/*
 * Fills in a sprite or audio clip on its own GameObject once the shared resources finder is ready,
 * looking the asset up by namesresources. Awake picks the audio or image path. Both paths poll
 * each frame, assign the asset and then remove only this component, leaving the asset in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DownloadImage : MonoBehaviour
{
    public bool renderer = true;
    public string namesresources;
    public bool audio;
    void Awake()
    {
        if (audio)
        {
            StartCoroutine(WaitForAudios());
            return;
        }
        StartCoroutine(WaitForImages());
    }
    IEnumerator WaitForAudios()
    {
        while (!GamesResourcesFinder.instance || !GamesResourcesFinder.instance.gameReady)
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("Downloaded");
        AudioSource audioS = GetComponent<AudioSource>();
        AudioClip clipToUse = GamesResourcesFinder.instance.AskForAudio(namesresources);
        yield return new WaitForSeconds(0.5f);
        Debug.Log(clipToUse.name);
        audioS.clip = clipToUse;
        yield return new WaitForEndOfFrame();
        // Play is retried each frame until the source reports that it is playing.
        while (!audioS.isPlaying)
        {
            audioS.Play();
            yield return new WaitForEndOfFrame();
        }
        Destroy(this);
    }
    IEnumerator WaitForImages()
    {
        while (!GamesResourcesFinder.instance.gameReady)
        {
            yield return new WaitForEndOfFrame();
        }
        // When renderer is true a SpriteRenderer is expected; otherwise a UI Image.
        if (renderer)
        {
            GetComponent<SpriteRenderer>().sprite = GamesResourcesFinder.instance.AskForImage(namesresources);
        }
        else
        {
            GetComponent<Image>().sprite = GamesResourcesFinder.instance.AskForImage(namesresources);
        }
        Destroy(this);
    }
}
