/*
 * Runs a three-option sports quiz: each stage fills three labels from a list of options, checks
 * the clicked label against the expected text, plays feedback audio, and on the last correct
 * answer marks the shared GameControl finished after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CtrlSports7 : MonoBehaviour
{
    /// <summary>
    /// Index of the current question in Questoes, starting at 0.
    /// </summary>
    int Etapa;
    Text op1;
    Text op2;
    Text op3;
    public AudioSource audio;

    Image imagem;
    public AudioClip correct;
    public AudioClip wrong;

    /// <summary>
    /// Once set, every later click is ignored.
    /// </summary>
    bool Ended;

    /// <summary>
    /// One stage: three option labels, the text of the right one, an image and a clip played after
    /// a correct answer.
    /// </summary>
    [System.Serializable]
    public class Opcao
    {
        public string OP1;
        public string OP2;
        public string OP3;
        public string certo;
        public Sprite sprite;
        public AudioClip sportA;
    }
    public List<Opcao> Questoes;

    /// <summary>
    /// Labels and image are found by object name, so the scene must contain TextOp1, TextOp2,
    /// TextOp3, ImageSport and GameControl; the first stage's labels are filled here and the game
    /// flags cleared.
    /// </summary>
    void Awake()
    {
        op1 = GameObject.Find("TextOp1").GetComponent<Text>();
        op2 = GameObject.Find("TextOp2").GetComponent<Text>();
        op3 = GameObject.Find("TextOp3").GetComponent<Text>();
        imagem = GameObject.Find("ImageSport").GetComponent<Image>();
        op1.text = Questoes[Etapa].OP1;
        op2.text = Questoes[Etapa].OP2;
        op3.text = Questoes[Etapa].OP3;
        GameControl game = GameObject.Find("GameControl").GetComponent<GameControl>();
        game.ended = false;
        game.finishedGame = false;
        game.failedGame = false;
    }

    IEnumerator win(int time)
    {
        yield return new WaitForSeconds(time);
       

       
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true ;
    }

    /// <summary>
    /// The label read is the first Text in the passed object or its children; a match is by exact
    /// string equality with certo.
    /// </summary>
    public void VerificaResposta(Text Answer)
    {
        if (!Ended)
        {
            Text Aux = Answer.gameObject.GetComponentInChildren<Text>();
            if (Aux.text == Questoes[Etapa].certo)
            {
                // With 3 questions, a correct answer at Etapa 2 gives 2 + 1 == 3, so it ends the
                // quiz instead of advancing.
                if (Etapa + 1 == Questoes.Count)
                {
                    Ended = true;
                    CorrectSound();
                    StartCoroutine(win(2));
                }
                else
                {
                    CorrectSound();
                    // The index is passed before Etapa++, so the delayed clip is the one for the
                    // question just answered, and it replaces the correct sound on the same
                    // AudioSource one second later.
                    StartCoroutine(resposta(1, Etapa));
                    Etapa++;
                    op1.text = Questoes[Etapa].OP1;
                    op2.text = Questoes[Etapa].OP2;
                    op3.text = Questoes[Etapa].OP3;
                    imagem.sprite = Questoes[Etapa].sprite;

                }
            }
            else
            {
                WrongSound();
                // The wrong choice's label is overwritten, so it no longer matches certo if
                // clicked again.
                Aux.text = "Wrong";
            }
        }


    }

    private void CorrectSound()
    {
        audio.clip = correct;
        audio.Play();
    }

    private void WrongSound()
    {
        audio.clip = wrong;
        audio.Play();
    }
    IEnumerator resposta(int time, int index)
    {
        yield return new WaitForSeconds(time);
        audio.clip = Questoes[index].sportA;
        audio.Play();
    }
}
