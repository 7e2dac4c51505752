/*
 * Runs a picture quiz with four text options per stage. Start fills the option texts from stage 0,
 * and VerificaResposta compares the clicked option with the stage's answer. A right answer on a
 * middle stage plays the correct sound and loads the next stage's options and picture at once. On
 * the last stage it sets Ended and flags GameControl as finished after one second. A wrong answer
 * plays the wrong sound and relabels that option.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CtrlImagesA9 : MonoBehaviour
{
    [System.Serializable]
    public class Opcao
    {
        public string OP1, OP2, OP3, OP4, Certo;
        public Sprite sprite;
    }

    int Etapa;
    Text op1, op2, op3, op4;
    public AudioSource audio;
    Image imagem;
    public AudioClip correct;
    public AudioClip wrong;

    public List<Opcao> Questoes;

    bool Ended;

    private void Start()
    {
        op1 = GameObject.Find("TextOp1").GetComponent<Text>();
        op2 = GameObject.Find("TextOp2").GetComponent<Text>();
        op3 = GameObject.Find("TextOp3").GetComponent<Text>();
        op4 = GameObject.Find("TextOp4").GetComponent<Text>();
        imagem = GameObject.Find("Image").GetComponent<Image>();

        // Only texts are set here. The image changes only on advancing, so stage 0's picture is
        // the one already in the scene.
        op1.text = Questoes[Etapa].OP1;
        op2.text = Questoes[Etapa].OP2;
        op3.text = Questoes[Etapa].OP3;
        op4.text = Questoes[Etapa].OP4;

        GameControl gc = GameObject.Find("GameControl").GetComponent<GameControl>();
        gc.ended = false;
        gc.finishedGame = false;
        gc.failedGame = false;
    }

    private void Update()
    {

    }

    public void VerificaResposta(Text Answer)
    {
        if (!Ended)
        {
            Text Temp = Answer.gameObject.GetComponentInChildren<Text>();
            if (Temp.text == Questoes[Etapa].Certo)
            {
                if (Etapa + 1 == Questoes.Count)
                {
                    Ended = true;
                    CorrectSound();
                    StartCoroutine(win(1));
                }
                else
                {
                    CorrectSound();
                    Etapa++;
                    op1.text = Questoes[Etapa].OP1;
                    op2.text = Questoes[Etapa].OP2;
                    op3.text = Questoes[Etapa].OP3;
                    op4.text = Questoes[Etapa].OP4;
                    imagem.sprite = Questoes[Etapa].sprite;
                }
            }
            else
            {
                WrongSound();
                // The clicked label now reads "Wrong", so further clicks on it compare that text
                // rather than the option.
                Temp.text = "Wrong";
            }
        }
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

    IEnumerator win(int time)
    {
        yield return new WaitForSeconds(time);
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }
}
