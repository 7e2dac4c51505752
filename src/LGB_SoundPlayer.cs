/*
 * Plays this minigame's music and effects through one AudioSource. Awake starts songs[0] if there
 * is one. The child button mutes by switching the volume between 0 and the configured volume and
 * swapping its sprite. PlaySfx uses PlayOneShot, so effects overlap the music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LGB_SoundPlayer : MonoBehaviour
{
    public static LGB_SoundPlayer instance;
    public List<AudioClip> sfxs;
    public List<AudioClip> songs;
    public List<Sprite> buttonSprites;
    public float volume;
    AudioSource thisAS;
    Button muteButton;
    void Awake()
    {
        muteButton = GetComponentInChildren<UnityEngine.UI.Button>();
        instance = this;
        thisAS = GetComponent<AudioSource>();
        if (songs.Count>0)
        {
            thisAS.clip = songs[0];
            thisAS.Play();
        }
        muteButton.onClick.AddListener(ToggleMute);
    }

    /// <summary>
    /// Muted means the source volume is exactly 0. buttonSprites[0] is shown when unmuted and [1]
    /// when muted.
    /// </summary>
    public void ToggleMute()
    {
        if (thisAS.volume == 0)
        {
            thisAS.volume = volume;
            muteButton.image.sprite = buttonSprites[0];
        }
        else
        {
            thisAS.volume = 0;
            muteButton.image.sprite = buttonSprites[1];
        }
    }

    public void PlaySfx(int n)
    {
        thisAS.PlayOneShot(sfxs[n]);
    }

    public void PlayMusic(int n)
    {
        // A playing, unmuted track fades out first; otherwise the new one starts at once, muted or
        // not.
        if (thisAS.isPlaying && thisAS.volume > 0)
        {
            StartCoroutine(DoChangeMusic(n));
        }
        else
        {
            thisAS.clip = songs[n];
            thisAS.Play();
        }
    }

    IEnumerator DoChangeMusic(int n)
    {
        yield return DoFadeOut();
        thisAS.clip = songs[n];
        thisAS.Play();
        yield return DoFadeIn();
    }
    /// <summary>
    /// With a volume of 0.35 the steps are 0, 0.1, 0.2 and 0.3, each followed by a 0.1 s wait in
    /// real time so a zero timeScale does not stall it. The last line then sets 0.35 exactly.
    /// </summary>
    IEnumerator DoFadeIn()
    {
        for(float i=0; i<volume; i+=.1f)
        {
            thisAS.volume = i;
            yield return new WaitForSecondsRealtime(.1f);
        }
        thisAS.volume = volume;
    }
    /// <summary>
    /// Counts down from the configured volume in 0.1 steps. The final assignment lands exactly on
    /// 0, which the float steps rarely hit.
    /// </summary>
    IEnumerator DoFadeOut()
    {
        for (float i = volume; i> 0; i-=.1f)
        {
            thisAS.volume = i;
            yield return new WaitForSecondsRealtime(.1f);
        }
        thisAS.volume = 0;
    }
}
