/*
 * Ends the activity once every sound button in the scene has been heard, and plays an opening clip
 * sequence when the scene loads. Awake resets the static flags, starts the clips and collects all
 * Buttons_Controller components. Update then polls their listen flags about five times a second
 * and, once all are set, reports the win to the GameControl object. Pass, Yes_iwantPass and
 * Quit_msg run a skip dialog that can report the same win directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Check : MonoBehaviour
{
    public static bool finishedGame = false;
    public static bool ended = false;
    int index;
    public bool completed;
    private float cronometro;
    public GameObject objects;
    public GameObject tutorial;
    public GameObject passar;
    public GameObject msg_quit;
    Animator WinPanel;
    Animator LostPanel;

    /// <summary>
    /// Filled once in Awake. Each entry sets its own listen flag after its clips have played and
    /// its images have been hidden.
    /// </summary>
    Buttons_Controller[] objetos;

    // Variaveis para audio
    public AudioSource audioSource;
    public AudioClip[] audioClips;

    void Awake()
    {
        ended = false;
        finishedGame = false;

        // Inicializar clips de audio
        StartCoroutine(playAudioSequentially());

        WinPanel = GameObject.Find("YouWinPanel").GetComponent<Animator>();
        cronometro = 0.0f;
        completed = false;

        objetos = FindObjectsOfType<Buttons_Controller>();

        Debug.Log(objetos.Length);
    }

    // Update is called once per frame
    void Update()
    {

        cronometro += Time.deltaTime;

        // The count runs only after at least 0.2 s have built up, so the scan happens about five
        // times a second instead of every frame.
        if(cronometro >= 0.2f){
            cronometro = 0.0f;

            int cont = 0;
            for (int i = 0; i < objetos.Length; i++)
            {
                if (objetos[i].listen)
                {
                    cont += 1;
                }
            }
            // With no buttons found, 0 >= 0 holds and the win is reported on the first poll. Once
            // every flag is set the check stays true, so win() is called again every 0.2 s.
            if (cont >= objetos.Length)
            {
                completed = true;
                ended = true;
                finishedGame = true;
                win();
            }
        }
    }

    public void Pass()
    {
        msg_quit.SetActive(true);
    }

    /// <summary>
    /// Confirming the skip sets the same three flags a real completion sets, so the rest of the
    /// game cannot tell the two apart.
    /// </summary>
    public void Yes_iwantPass()
    {
        completed = true;
        ended = true;
        finishedGame = true;
        win();
    }

    public void Quit_msg()
    {
        msg_quit.SetActive(false);
    }

    void win()
    {
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }

    void Lost()
    {
        GameObject.Find("GameControl").GetComponent<GameControl>().failedGame = true;
    }


    // TELA DE TUTORIAL
    public void ExitTutorialQuestions(){
        Destroy(tutorial);
    }

    //--------------- Audio -----------

    IEnumerator playAudioSequentially()
    {
        yield return null;
        // Plays the clips in array order. Each one is polled every frame until it stops before the
        // next starts, so an empty array ends at once.
        for (int i = 0; i < audioClips.Length; i++)
        {
            //set the current clip to play
            audioSource.clip = audioClips[i];
            //ok, play the current clip
            audioSource.Play();
            //check for if the clip is still playing. If so, wait
            while (audioSource.isPlaying)
            {
                //hold it!
                yield return null;
            }
        }
    }

    public void ButtonAction()
    {
        // This restarts from the first clip, stopping a sequence already running.
        StopAllCoroutines();
        StartCoroutine(playAudioSequentially());
    }
}
