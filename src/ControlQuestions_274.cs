using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Three-option quiz with a life counter. Questions run in list order and Etapa is the current
/// index.
/// </summary>
public class ControlQuestions_274 : MonoBehaviour
{
    [System.Serializable] //System que permite menção as variaveis pelo inspetor da Unity
    public class Opcao
    {
        public string Questao1;
        public string Questao2;
        public string Questao3;

        public string Certo;
    }

    private Text Op1;
    private Text Op2;
    private Text Op3;
    
    private int Etapa;
    private bool Ended;

    public int Lifes; //Vida do personagem 

    private Text LifeText;

    public List<Opcao> Questoes;

    //As animações do personagem e objetos

    public Animator WinPanel;
    public Animator LostPanel;

    public Animator MainAnime;

    // Start is called before the first frame update
    void Start()
    {

        Op1 = GameObject.Find("TextOp1").GetComponent<Text>(); //Resolvendo as opções do jogo para dentro da aplicação 
        Op2 = GameObject.Find("TextOp2").GetComponent<Text>();
        Op3 = GameObject.Find("TextOp3").GetComponent<Text>();

        LifeText = GameObject.Find("Lifes").GetComponent<Text>(); //Tendo as vidas para chamar no jogador
        // The "0" prefix pads only single digits: 3 lives shows "03", but 12 shows "012".
        LifeText.text = "0" + Lifes.ToString();

        Op1.text = Questoes[Etapa].Questao1;
        Op2.text = Questoes[Etapa].Questao2;
        Op3.text = Questoes[Etapa].Questao3;

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void VerificaResposta(Text Answer)
    {
        if (Ended == false) // Verifica se o jogo acaou permitindo que o jogador selecione a opção correta
        {
            // The clicked button's own label is compared with Certo, so Certo must match one
            // Questao text exactly.
            if (Answer.text == Questoes[Etapa].Certo) //Compara a resposta com a opção marcada 
            {
                if (Etapa + 1 == Questoes.Count) //Verifica se o jogo acabou
                {
                    Ended = true;
                    GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
                }
                else
                {
                    Etapa++;

                    Op1.text = Questoes[Etapa].Questao1;
                    Op2.text = Questoes[Etapa].Questao2;
                    Op3.text = Questoes[Etapa].Questao3;

                    // The animator's Etapa integer moves one step for each question passed.
                    MainAnime.SetInteger("Etapa", MainAnime.GetInteger("Etapa") + 1);
                }
            }
            else
            {
                // The label now reads "Wrong", so that button cannot match Certo again until the
                // next question rewrites it.
                Answer.text = "Wrong";

                Lifes--;
                LifeText.text = "0" + Lifes.ToString();

                if(Lifes == 0)
                {
                    Ended = true;
                    GameObject.Find("GameControl").GetComponent<GameControl>().failedGame = true;
                }
            }

        }
    }

}
