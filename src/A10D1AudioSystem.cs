/*
 * Plays dialog and feedback clips on one AudioSource through the static instance. PlayThisClip
 * plays at once when the source is idle, and otherwise holds the clip until the current sound
 * ends. Custom with randomPitch plays its clip without waiting and sets a pitch between 0.8 and
 * 1.2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class A10D1AudioSystem : MonoBehaviour
{
    public static A10D1AudioSystem instance;
    
    
    public AudioClip correct, wrong, custom;

    AudioSource thisAS;

    AudioClip cacheClip;

    private void Awake()
    {
        instance = this;
        thisAS = GetComponent<AudioSource>();
    }

    public void PlayThisClip(AudioClip clip)
    {
        // Restores normal pitch, which Custom may have changed.
        thisAS.pitch = 1f;
        thisAS = GetComponent<AudioSource>();
        if (thisAS.isPlaying)
        {
            cacheClip = clip;
            StartCoroutine(waitToPlay());
        }
        else
        {
            thisAS.PlayOneShot(clip);
        }
    }

    public void Correct()
    {
        PlayThisClip(correct);
    }

    public void Wrong()
    {
        PlayThisClip(wrong);
    }

    public void Custom(bool randomPitch = false)
    {
        if (randomPitch)
        {
            float chosenPitch = Random.Range(0.8f, 1.2f);
            thisAS.PlayOneShot(custom);
            thisAS.pitch = chosenPitch;
        }
        else
        {
            PlayThisClip(custom);
        }
    }

    public void Tomare()
    {
        thisAS.Stop();
    }

    IEnumerator waitToPlay()
    {
        while (thisAS.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        thisAS.PlayOneShot(cacheClip);
        yield return new WaitForSecondsRealtime(0.1f);
        // Only one clip is held, and a second PlayThisClip while the source is playing replaces it
        // in cacheClip.
        cacheClip = null;
    }
}
