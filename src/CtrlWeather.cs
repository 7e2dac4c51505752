/*
 * Runs a weather quiz answered by picking from a dropdown. Awake shows the first prompt and tells
 * GameControl the game started, and VerificaResposta compares the chosen text with the stage's
 * answer. A right answer on a middle stage plays the correct sound, advances the prompt at once
 * and runs a green overlay flash that finally resets the dropdown. The last right answer ends the
 * game through GameControl.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CtrlWeather : MonoBehaviour {

    [System.Serializable]
    public class Opcao
    {
        public string enunciado, certo;
    }

    int Etapa;
    public Text dropdown;
    public AudioSource audio;
    public Text enunciado;
    public AudioClip correct;
    public AudioClip wrong;
    

    public List<Opcao> Questoes;


    bool Ended;

    public GameObject objCanvasWait;
    public Dropdown dropAnswers;

    private void Awake()
    {
        dropdown = GameObject.Find("Dropdown").GetComponent<Text>();
        enunciado = GameObject.Find("Enunciado").GetComponent<Text>();
        enunciado.text = Questoes[Etapa].enunciado;

        GameControl.instance.StartedGame();
    }
    public void VerificaResposta(Text Answer)
    {
        if (!Ended)
        {
            Text Temp = Answer.gameObject.GetComponentInChildren<Text>();
            if (Temp.text == Questoes[Etapa].certo)
            {
                if (Etapa + 1 == Questoes.Count)
                {
                    Ended = true;
                    CorrectSound();
                    GameControl.instance.FinishGame(false);
                }
                else 
                {
                    CorrectSound();
                    StartCoroutine(CorrectAnime());
                    Etapa++;
                    enunciado.text = Questoes[Etapa].enunciado;
                }
            }
            else
            {
                // Empty text plays nothing, so an empty selection is not treated as wrong.
                if (Temp.text.Length > 0)
                {
                    WrongSound();
                }
            }
        }
    }

    IEnumerator CorrectAnime()
    {
        objCanvasWait.SetActive(true);
        yield return new WaitForEndOfFrame();
        Image imgAnime = objCanvasWait.GetComponentInChildren<Image>();
        float timee = 0f;
        // timee rises by 3 per second, so each half of the flash takes about a third of a second,
        // and alpha is timee/4, peaking near 0.25.
        while (timee < 1f)
        {
            timee += Time.deltaTime * 3f;
            imgAnime.color = new Color(0.48f,1f,0.35f,timee / 4f);
            yield return new WaitForEndOfFrame();
        }

        while (timee > 0f)
        {
            timee -= Time.deltaTime * 3f;
            imgAnime.color = new Color(0.48f, 1f, 0.35f, timee / 4f);
            yield return new WaitForEndOfFrame();
        }

        // The dropdown is reset only after the fade, so it keeps showing the chosen answer while
        // the overlay flashes.
        dropAnswers.value = 0;
        objCanvasWait.SetActive(false);
    }

    void CorrectSound()
    {
        audio.clip = correct;
        audio.Play();
    }

    void WrongSound()
    {
        audio.clip = wrong;
        audio.Play();
    }
}
