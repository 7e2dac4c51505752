/*
 * Runs a two-stage clothing quiz whose stage lives in the Animator's etapa integer. Each stage has
 * narration clips played one after another, and items that call VerificaResposta with their text.
 * A right item is counted for its stage, turned black and disabled, and its stage counter is
 * updated. Eleven right answers in total end the game through GameControl. A wrong item plays the
 * wrong sound and flashes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameClothe09 : MonoBehaviour
{

    public Text Enunciado;

    public AudioSource audioAcertos, audioEnun;
    public AudioClip[] audiosDialogo, dialogo2;
    public AudioClip correct;
    public AudioClip wrong;

    bool Ended;

    [System.Serializable]
    public class Opcao
    {
        public string Certo;
    }

    public List<Opcao> Questoes;

    /// <summary>
    /// These are per-stage counts of right answers, shown out of 6 and 5, which together make the
    /// 11 needed to win.
    /// </summary>
    int acertosEtapa1, acertosEtapa2;
    bool wonEtapa1, wonEtapa2;

    private void Awake()
    {
        StartCoroutine(playAudioSequentially());

        // GameControl.instance must already exist when this Awake runs.
        GameControl.instance.StartedGame();
    }

    public void ButtonReplay()
    {
        // Replay reads the stage from the Animator, so it always repeats the narration of the
        // stage currently shown, stopping the one still playing.
        StopAllCoroutines();
        if (GetComponent<Animator>().GetInteger("etapa") == 0)
        {
            StartCoroutine(playAudioSequentially());
        }
        else
        {
            StartCoroutine(playAudioSequentially2());
        }
    }

    public void VerificaResposta(string Answer, GameClothe09Objs obj)
    {
        if (!Ended)
        {
            int etapa = GetComponent<Animator>().GetInteger("etapa");

            // Questoes is indexed by stage, so every right item in a stage carries the same text
            // as that stage's Certo.
            if (Answer == Questoes[etapa].Certo)
            {
                // Stages other than 0 and 1 count nothing, though the answer still plays the
                // correct sound.
                switch (etapa)
                {
                    case 0:
                        acertosEtapa1++;
                        break;
                    case 1:
                        acertosEtapa2++;
                        break;
                }

                // The winning answer skips SetRight and the label update, so the last item is left
                // as it was.
                if (acertosEtapa1 + acertosEtapa2 >= 11)
                {
                    Ended = true;
                    CorrectSound();
                    win();
                }
                else
                {
                    obj.SetRight();
                    CorrectSound();
                    switch (etapa)
                    {
                        case 0:
                            GameObject.Find("Acertos 1").GetComponent<Text>().text = acertosEtapa1 + " / 6";
                            break;
                        case 1:
                            GameObject.Find("Acertos 2").GetComponent<Text>().text = acertosEtapa2 + " / 5";
                            break;
                    }
                }
            }
            else
            {
                WrongSound();
                obj.SetWrong();
            }
        }
    }

    /// <summary>
    /// Switches between stage 0 and stage 1 and starts that stage's narration, stopping the one
    /// still playing. Any stage value other than 0 goes back to 0.
    /// </summary>
    public void ChangeEtapa()
    {
        StopAllCoroutines();
        if (GetComponent<Animator>().GetInteger("etapa") == 0)
        {
            GetComponent<Animator>().SetInteger("etapa", 1);
            StartCoroutine(playAudioSequentially2());
        }
        else
        {
            GetComponent<Animator>().SetInteger("etapa", 0);
            StartCoroutine(playAudioSequentially());
        }
    }

    private void win()
    {
        GameControl.instance.FinishGame(false);
    }

    void CorrectSound()
    {
        audioAcertos.clip = correct;
        audioAcertos.Play();
    }

    void WrongSound()
    {
        audioAcertos.clip = wrong;
        audioAcertos.Play();
    }

    IEnumerator playAudioSequentially()
    {
        // Waits one frame before the first clip, and an empty array plays nothing.
        yield return null;
        for (int i = 0; i < audiosDialogo.Length; i++)
        {
            audioEnun.clip = audiosDialogo[i];
            audioEnun.Play();
            // Each clip starts only after the previous one stops. StopAllCoroutines in
            // ButtonReplay or ChangeEtapa ends the sequence, and the next Play replaces the clip
            // still sounding.
            while (audioEnun.isPlaying)
            {
                yield return null;
            }
        }
    }

    IEnumerator playAudioSequentially2()
    {
        yield return null;
        for (int i = 0; i < dialogo2.Length; i++)
        {
            audioEnun.clip = dialogo2[i];
            audioEnun.Play();
            while (audioEnun.isPlaying)
            {
                yield return null;
            }
        }
    }
}
