/*
 * Runs a three-option quiz. Start fills the labels from the first question. VerificaResposta
 * compares the clicked label's text with certo. A right answer plays a sound and moves on, or ends
 * the game after two seconds on the last question. A wrong answer plays a sound and relabels that
 * option "Wrong".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ctrl292 : MonoBehaviour
{
    /// <summary>
    /// Index into Questoes. Start reads it immediately, so the list must not be empty.
    /// </summary>
    private int Etapa = 0;
    [System.Serializable]
    public class Opcao
    {
        public string OP1;
        public string OP2;
        public string OP3;
        /// <summary>
        /// Compared with the text of the clicked label, so it must exactly equal one of OP1 to OP3.
        /// </summary>
        public string certo;
        public string enunciado;
    }
    private Text op1;
    private Text op2;
    private Text op3;
    private Text Enunciado;
    public AudioSource audio;
    private Image imagem;
    public AudioClip correct;
    public AudioClip wrong;
    bool Ended;
  


    public List<Opcao> Questoes;

    // Start is called before the first frame update
    void Start()
    {
        op1 = GameObject.Find("TextOp1").GetComponent<Text>();
        op2 = GameObject.Find("TextOp2").GetComponent<Text>();
        op3 = GameObject.Find("TextOp3").GetComponent<Text>();
        Enunciado = GameObject.Find("Enunciado").GetComponent<Text>();

        op1.text = Questoes[Etapa].OP1;
        op2.text = Questoes[Etapa].OP2;
        op3.text = Questoes[Etapa].OP3;
        Enunciado.text = Questoes[Etapa].enunciado;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void VerificaResposta(Text Answer)
    {
        if (!Ended)
        {
            // GetComponentInChildren looks at the object itself first, so this returns Answer when
            // its object holds the Text.
            Text resposta = Answer.gameObject.GetComponentInChildren<Text>();

            if (resposta.text == Questoes[Etapa].certo)
            {
                if (Etapa + 1 == Questoes.Count)
                {
                    // Set before the delayed finish, so clicks during the two seconds are ignored.
                    Ended = true;
                    CorrectSound();
                    StartCoroutine(win(2));
                    return;
                }

                CorrectSound();
                Etapa++;
                op1.text = Questoes[Etapa].OP1;
                op2.text = Questoes[Etapa].OP2;
                op3.text = Questoes[Etapa].OP3;
                Enunciado.text = Questoes[Etapa].enunciado;
                return;
            }

            WrongSound();
            // The label keeps "Wrong" until the next question rewrites all the labels, so clicking
            // it again also fails.
            resposta.text = "Wrong";
        }
        
    }

     

    /// <summary>
    /// Waits in scaled seconds before setting the finished flag.
    /// </summary>
    IEnumerator win(int time){
        yield return new WaitForSeconds(time);
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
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
