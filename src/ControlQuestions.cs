/*
 * Runs a three-option quiz from the Questoes list, keeping the current question index in Etapa.
 * Start looks up the texts and panels by scene name and shows the first question;
 * VerificaResposta, called with the clicked option's Text, compares it with Certo. A right answer
 * moves on to the next question and steps the "Etapa" integer on the main animator, and on the
 * last question it opens the win panel and flags the shared GameControl. A wrong answer costs a
 * life, and reaching zero opens the game-over panel and marks GameControl failed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ControlQuestions : MonoBehaviour
{

    public static bool finishedGame;
    public static bool ended;
    int index = 0;

    //stores text page
    Text Op1;
    Text Op2;
    Text Op3;
    Text Enunciado;

    //Controls current level in the game
    int Etapa;

    //dont show win message again
    bool Ended;

    //Life counter
    public int Lifes;
    Text LifeText;


    /// <summary>
    /// Serializable so the question list can be filled in the Inspector.
    /// </summary>
    [System.Serializable]
    public class Opcao
    {
        //questions, correct answer and sentence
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

    //Start Position Objects
    void Start()
    {
        ended = false;
        finishedGame = false;
        WinPanel = GameObject.Find("YouWinPanel").GetComponent<Animator>();
        LostPanel = GameObject.Find("GameOverPanel").GetComponent<Animator>();

        Op1 = GameObject.Find("TextOp1").GetComponent<Text>();
        Op2 = GameObject.Find("TextOp2").GetComponent<Text>();
        Op3 = GameObject.Find("TextOp3").GetComponent<Text>();
        Enunciado = GameObject.Find("Enunciado").GetComponent<Text>();

        MainAnime = GameObject.Find("MainAnimation").GetComponent<Animator>();
        LifeText = GameObject.Find("Lifes").GetComponent<Text>();

        // The "0" is a fixed prefix, so 3 lives show "03" but 10 would show "010".
        LifeText.text = "0" + Lifes.ToString();

        // Questoes needs at least one entry here, or indexing throws when the scene starts.
        Op1.text = Questoes[Etapa].Questao1;
        Op2.text = Questoes[Etapa].Questao2;
        Op3.text = Questoes[Etapa].Questao3;
        Enunciado.text = Questoes[Etapa].Enunciado;

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //Verify if the answer was correct
    public void VerificaResposta(Text Answer)
    {

        // Ended is set by both the win and the loss branch, so after either, button presses are
        // ignored.
        if (!Ended)
        {
            if (Answer.text == Questoes[Etapa].Certo)
            {
                // With three questions, a right answer at Etapa 2 gives 2 + 1 == 3 and wins
                // instead of indexing past the list.
                if(Etapa + 1 == Questoes.Count)
                {
                    WinPanel.SetBool("done", true);
                    Ended = true;
                    ended = true;
                    finishedGame = true;
                    win();
                }
                else
                {
                    Etapa += 1;
                    Op1.text = Questoes[Etapa].Questao1;
                    Op2.text = Questoes[Etapa].Questao2;
                    Op3.text = Questoes[Etapa].Questao3;
                    Enunciado.text = Questoes[Etapa].Enunciado;

                    MainAnime.SetInteger("Etapa", MainAnime.GetInteger("Etapa") + 1);
                }
            }
            else
            {

                // Overwriting the pressed option's text means pressing it again compares "Wrong"
                // with Certo.
                Answer.text = "Wrong";
                Lifes -= 1;
                LifeText.text = "0" + Lifes.ToString();

                // Only an exact match with zero ends the game, so the loss fires once as lives
                // count down from a positive start.
                if (Lifes == 0)
                {
                    LostPanel.SetBool("done", true);
                    Ended = true;
                    Lost();
                }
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
}
