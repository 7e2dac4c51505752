/*
 * Steps through a list of questions, each with three text options, and compares the text of the
 * clicked option with the step's correct string. Start resets the static flags and the GameControl
 * flags, locates the option and prompt texts by scene name and fills them from step 0. A right
 * answer advances or, on the last step, locks input and reports the finish 2.5 s later. A wrong
 * one tints the option and relabels it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ControlQuestionsA : MonoBehaviour
{
    public static bool finishedGame = false;
    public static bool ended = false;
    int index;

    private Text Op1;
    private Text Op2;
    private Text Op3;
    public Image imgOp_01;
    public Image imgOp_02;
    public Image imgOp_03;
    private Text Enunciado;

    /// <summary>
    /// Current position in Questoes, starting at 0. Start reads Questoes[0], so the list cannot be
    /// empty.
    /// </summary>
    private int Etapa;

    /// <summary>
    /// Blocks further answers once the last question is solved, covering the delay before endgame
    /// reports the win.
    /// </summary>
    private bool Ended = false;

    public AudioSource audio;

    public AudioClip correct;
    public AudioClip wrong;

   

    [System.Serializable]
    public class Opcao
    {
        public string Questao1;
        public string Questao2;
        public string Questao3;
        public string Enunciado;
        public string Certo;
    }

    public List<Opcao> Questoes;

    Animator WinPanel;
    Animator LostPanel;
    Animator MainAnime;


    void Start()
    {

        ended = false;
        finishedGame = false;
        GameControl GC = GameObject.Find("GameControl").GetComponent<GameControl>();
        GC.ended = false;
        GC.finishedGame = false;
        GC.failedGame = false;

        Op1 = GameObject.Find("TextOp1").GetComponent<Text>();
        Op2 = GameObject.Find("TextOp2").GetComponent<Text>();
        Op3 = GameObject.Find("TextOp3").GetComponent<Text>();
        Enunciado = GameObject.Find("Enunciado").GetComponent<Text>();

        MainAnime = GameObject.Find("MainAnimation").GetComponent<Animator>();

        Op1.text = Questoes[Etapa].Questao1;
        Op2.text = Questoes[Etapa].Questao2;
        Op3.text = Questoes[Etapa].Questao3;
        Enunciado.text = Questoes[Etapa].Enunciado;
    }

    public void VerificaResposta(Text Answer)
    {
        if (!Ended)
        {
            // Because GetComponentInChildren also searches Answer's own object, b is normally
            // Answer itself. Comparison with Certo is an exact string match.
            Text b = Answer.gameObject.GetComponentInChildren<Text>();

            if (b.text == Questoes[Etapa].Certo)
            {
                // Example with two questions: a correct answer at step 0 moves to step 1. At step
                // 1, 1 + 1 equals Count, so input locks and the finish is reported later.
                if (Etapa + 1 == Questoes.Count)
                {
                    Ended = true;
                    CorrectSound();
                    StartCoroutine(endgame(2.5f));
                    
                }
                else
                {
                    CorrectSound();
                    Etapa = Etapa + 1;

                    Op1.text = Questoes[Etapa].Questao1;
                    // Resets the black text and white background that a wrong answer on the
                    // earlier step may have changed.
                    Op1.color = Color.black;
                    imgOp_01.color = Color.white;
                    Op2.text = Questoes[Etapa].Questao2;
                    Op2.color = Color.black;
                    imgOp_02.color = Color.white;
                    Op3.text = Questoes[Etapa].Questao3;
                    Op3.color = Color.black;
                    imgOp_03.color = Color.white;
                    Enunciado.text = Questoes[Etapa].Enunciado;

                    // Increments the animator's own Etapa value instead of copying this Etapa, so
                    // both must begin at 0 to agree.
                    MainAnime.SetInteger("Etapa", MainAnime.GetInteger("Etapa") + 1);
                }
            }
            else
            {
                WrongSound();
                Answer.GetComponentInParent<Image>().color = new Color(0.9245283f, 0.2660199f, 0.2660199f, 1f);
                // The label now reads "Wrong", and it stays that way until advancing to the next
                // step rewrites the option texts.
                b.text = "Wrong";
                b.color = Color.white;
            }
        }
    }

    void win()
    {
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }

    void Lost()
    {
        GameObject.Find("GameControl").GetComponent<GameControl>().failedGame = true;
    }

    IEnumerator endgame(float wait)
    {
        yield return new WaitForSeconds(wait);
        win();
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
