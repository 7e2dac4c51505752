using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundPlayer : MonoBehaviour
{
    public List<AudioClip> musics;
    public List<AudioClip> sfx;
    public AudioSource thisAS;

    public static SoundPlayer instance;

    bool mudo;
    private void Awake()
    {
        // musics needs at least one clip. Playback starts at volume 0.5.
        instance = this;
        thisAS = GetComponent<AudioSource>();
        thisAS.clip = musics[0];
        thisAS.volume = 0.5f;
        thisAS.Play();
    }

    public void PlaySong(int i)
    {
        StartCoroutine(ChangeMusic(i));
    }

    public void PlaySFX(int i)
    {
        // PlayOneShot layers the effect at 0.7 scale over the music without replacing the clip.
        thisAS.PlayOneShot(sfx[i],0.7f);
    }

    public void ToggleMute() /// Metodo chamado pelo botao de mute
    {
        // Muted, the volume stays 0 through the fades of a song change.
        mudo = !mudo;
        thisAS.volume = mudo ? 0 : 0.5f; // desta maneira sempre alterna entre mudo e som normal
    }

    /// Musica com fade-in/fade-out:
    IEnumerator Fadein()
    {
        // The volume steps by 0.05 every 0.1 real seconds, about 1 s in all. It then snaps to
        // exactly 0.5, because float steps may not land on it.
        for(float i = 0; i < 0.5f; i += 0.05f)
        {
            thisAS.volume = mudo ? 0 : i;
            yield return new WaitForSecondsRealtime(0.1f);
        }
        thisAS.volume = mudo ? 0 : 0.5f;
    }

    IEnumerator FadeOut()
    {
        for (float i = 0.5f; i > 0; i -= 0.05f)
        {
            thisAS.volume = mudo ? 0 : i;
            yield return new WaitForSecondsRealtime(0.1f);
        }
        thisAS.volume = 0;
    }

    /// Muda a musica baseado na lista
    IEnumerator ChangeMusic(int i)
    {
        // Each step yields in turn, so the clip changes only once the fade-out has finished.
        yield return StartCoroutine(FadeOut());
        thisAS.clip = musics[i];
        thisAS.Play();
        yield return StartCoroutine(Fadein());
    }


}
