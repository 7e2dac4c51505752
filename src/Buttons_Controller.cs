using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial balloon. A press shows obj_go, then the narration plays, and listen turns true after
/// the clips and the hide delay; Check counts that flag.
/// </summary>
public class Buttons_Controller : MonoBehaviour
{
    public GameObject obj_go; // Botao de referência para ativar
    public Animator anim;

    public bool is_click;

    public Outline obj_ot;

    /// <summary>
    /// is_aper is static, so only one balloon's obj_go can open until HideImages clears it.
    /// </summary>
    public static bool is_aper;
    public bool listen;

    //Escutar sons
    public AudioSource audio;
    //clips de audio embutidos no reprodutor
    public AudioClip[] audioClips;

    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
        obj_go.SetActive(false);
        // Every instance's Start resets the shared is_aper flag.
        is_aper = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void buttonAction()
    {
        if (!(is_aper))
        {
            obj_go.SetActive(true);
            is_aper = true;
        }
    }

    public void soundLiberate()
    {
        // is_click stops a second narration from starting while one runs. It is cleared after the
        // last clip.
        if (!(is_click))
        {
            anim.SetTrigger("Anim_ok");
            StartCoroutine(playAudioSequentially(1.5f));
            is_click = true;
        }
    }

    System.Collections.IEnumerator HideImages(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        is_aper = false;
        obj_go.SetActive(false);
        listen = true;
    }

    IEnumerator playAudioSequentially(float time)
    {
        yield return new WaitForSeconds(time);
        for (int i = 0; i < audioClips.Length; i++)
        {
            //set the current clip to play
            audio.clip = audioClips[i];
            //ok, play the current clip
            audio.Play();
            //check for if the clip is still playing. If so, wait
            while (audio.isPlaying)
            {
                //hold it!
                yield return null;
            }
        }
        // obj_go hides and listen is set 3.2 s after the last clip ends.
        StartCoroutine(HideImages(3.2f));
        is_click = false;
    }

}
