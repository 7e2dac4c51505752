/*
 * Plays the clock quiz's feedback sounds on this object's AudioSource, reached through the static
 * instance set in Awake. A wrong answer gets one chime, and a right one gets the correct chime and
 * then a follow-up clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class A10ClocksAudioPlayer : MonoBehaviour
{
    public static A10ClocksAudioPlayer instance;

    public AudioClip correctAC, wrongAC, cacheClip;

    AudioSource thisAS;

    public List<AudioClip> clips = new List<AudioClip>();


    private void Awake()
    {
        thisAS = GetComponent<AudioSource>();
        instance = this;
    }

    public void PlayClip(AudioClip toPlay)
    {
        cacheClip = toPlay;
        StartCoroutine(PlayAfterCorrect());
    }

    public void PlayIncorrect()
    {
        thisAS.PlayOneShot(wrongAC);
    }

    IEnumerator PlayAfterCorrect()
    {

        thisAS.PlayOneShot(correctAC);

        while (thisAS.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        thisAS.PlayOneShot(cacheClip);
    }

}
