/*
 * Runs a clothing-by-weather quiz in stages. Each Opcao gives a stage's background, person sprite,
 * weather title, correct answer, completed sentence and audio. VerificaResposta compares the
 * clicked text with the stage's answer. A right answer shows the sentence, plays the correct sound
 * and plays the stage audio one second later. A middle stage then advances after four seconds and
 * swaps to the next stage panel. The last stage sets ended and flags GameControl as finished after
 * a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CtrlEstacoes : MonoBehaviour
{

    [System.Serializable]
    public class Opcao
    {
        public string Enunciado, Certo, weather;
        public Sprite person, bg;
        public AudioClip audio;
    }

    public GameObject stage1, stage2, stage3, stage4, stage5, stage6;

    /// <summary>
    /// These are static and shared by all instances, hence the reset in Start.
    /// </summary>
    public static bool finishedGame, ended;
    public List<Opcao> Questoes;
    int index;
    int pointstoWin, Etapa;
    int currentPoints;
    AudioSource audio;
    public Text enunciado,weatherTitle;
    public AudioClip correct;
    public AudioClip wrong;
    public Image bg, imagem;

    void Start()
    {
        ended = false;
        finishedGame = false;
        // One AudioSource on People1 plays both feedback sounds and stage audio, so each Play cuts
        // off the previous clip.
        audio = GameObject.Find("People1").GetComponent<AudioSource>();
        bg = GameObject.Find("bg").GetComponent<Image>();
        imagem = GameObject.Find("People1").GetComponent<Image>();
        enunciado = GameObject.Find("Enunciado").GetComponent<Text>();

        weatherTitle = GameObject.Find("Enunciados").GetComponent<Text>();
        GameControl gc = GameObject.Find("GameControl").GetComponent<GameControl>();
        gc.ended = false;
        gc.finishedGame = false;
        gc.failedGame = false;

        currentPoints = 0;
        pointstoWin = 7;

        bg.sprite = Questoes[Etapa].bg;
        // Etapa starts at 0, so the first stage's visuals are set here, and its weather title is
        // left as it is in the scene.
        imagem.sprite = Questoes[Etapa].person;
    }

    public void VerificaResposta(Text Answer)
    {
        if (!ended)
        {
            // GetComponentInChildren checks Answer's own object first, so this is normally Answer
            // itself.
            Text Temp = Answer.gameObject.GetComponentInChildren<Text>();
            if (Temp.text == Questoes[Etapa].Certo)
            {
                if (Etapa + 1 == Questoes.Count)
                {
                    ended = true;
                    enunciado.text = Questoes[Etapa].Enunciado;
                    CorrectSound();
                    
                    
                    StartCoroutine(resposta(1));
                    StartCoroutine(win(1));
                }
                else 
                {
                    enunciado.text = Questoes[Etapa].Enunciado;
                    // A repeat click on this button now compares "Respondido" rather than the
                    // answer text.
                    Temp.text = "Respondido";
                    StartCoroutine(resposta(1));
                    CorrectSound();
                    // resposta reads Questoes[Etapa] after one second, before this four-second
                    // wait increments Etapa, so it plays the answered stage's audio.
                    StartCoroutine(AvancaEtapa(4f));
                }
            }
            else
            {
                
                WrongSound();
             
            }
        }
    }

    IEnumerator AvancaEtapa(float time)
    {
        yield return new WaitForSeconds(time);
        Etapa++;
        enunciado.text = "I wear ___________";
        bg.sprite = Questoes[Etapa].bg;

        // An Etapa from 1 to 5 hides stage panel N and shows N+1, while a higher Etapa only
        // changes the background and prompt.
        if (Etapa == 1)
        {
            imagem.sprite = Questoes[Etapa].person;
            bg.sprite = Questoes[Etapa].bg;
            stage1.SetActive(false);
            stage2.SetActive(true);
            weatherTitle.text = Questoes[Etapa].weather;
        }
        else if (Etapa == 2)
        {
            imagem.sprite = Questoes[Etapa].person;
            bg.sprite = Questoes[Etapa].bg;
            stage2.SetActive(false);
            stage3.SetActive(true);
            weatherTitle.text = Questoes[Etapa].weather;
        }
        else if (Etapa == 3)
        {
            imagem.sprite = Questoes[Etapa].person;
            bg.sprite = Questoes[Etapa].bg;
            stage3.SetActive(false);
            stage4.SetActive(true);
            weatherTitle.text = Questoes[Etapa].weather;
        }
        else if(Etapa == 4)
        {
            imagem.sprite = Questoes[Etapa].person;
            bg.sprite = Questoes[Etapa].bg;
            stage4.SetActive(false);
            stage5.SetActive(true);
            weatherTitle.text = Questoes[Etapa].weather;
        }
        else if(Etapa == 5)
        {
            imagem.sprite = Questoes[Etapa].person;
            bg.sprite = Questoes[Etapa].bg;
            stage5.SetActive(false);
            stage6.SetActive(true);
            weatherTitle.text = Questoes[Etapa].weather;
        }

    }
    IEnumerator win(int time)
    {
        yield return new WaitForSeconds(time);
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;

    }

    public void CorrectSound()
    {
        audio.clip = correct;
        audio.Play();
    }

    IEnumerator resposta(int time)
    {
        yield return new WaitForSeconds(time);
        audio.clip = Questoes[Etapa].audio;
        audio.Play();
    }

    public void WrongSound()
    {
        audio.clip = wrong;
        audio.Play();
    }
}
