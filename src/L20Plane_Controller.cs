using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;

/// <summary>
/// Four-question quiz. The correct button is 1, then 3, then 2, then 2. A wrong press costs one of
/// five lives. Each correct press replaces the current plane with the next one and its three
/// choices.
/// </summary>
public class L20Plane_Controller : MonoBehaviour
{
    public Text Btn1, Btn2, Btn3, Vidas, Distancia;
    public Animator Anime1, Anime2, Anime3, Anime4, AnimeA1, AnimeA2, AnimeA3, AnimeA4; //Animação com os objetos da fase
    public CanvasGroup Win, Fail; //Referência da tela de fim
    /// <summary>
    /// 0 while playing, 1 after losing, 2 after winning. Update reads it every frame, fades the end
    /// screen in and, once it is shown, tells the page and GameControl and sets it back to 0.
    /// </summary>
    int Encerrar; //Variavel para encerrar o jogo chamando as respectivas funções
    /// <summary>
    /// Question runs from 1 to 4 and decides which button is judged correct.
    /// </summary>
    int VidasN = 5, Question = 1; //Variavel que verifica a vida e o numero da pergunta
    /// <summary>
    /// Once set, all three answer buttons ignore input.
    /// </summary>
    bool Ended; //Variavel que controla o fim do jogo

    /// <summary>
    /// In a WebGL build these resolve to functions the hosting page supplies, which is how win and
    /// loss are reported.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void FinishedGame();
    [DllImport("__Internal")]
    private static extern void FailedGame();

    void Start()
    {
        Anime1.SetBool("Appear", true); //Animação inicial com o show da primeira pergunta
        AnimeA1.SetBool("Appear", true);
    }

    void Update()
    {
        if (Encerrar == 1)//Chamada de função quando perder o jogo
        {
            STARTENDING.Encerrar(Fail);
            if (Fail.alpha >= 1)
            {
                Encerrar = 0;
                FailedGame();
                GameObject.Find("GameControl").GetComponent<GameControl>().failedGame = true;
            }
        }
        if (Encerrar == 2)//Chamada de função quando ganhar o jogo
        {
            Ended = true;
            STARTENDING.Encerrar(Win);
            if (Win.alpha >= 1)
            {
                Encerrar = 0;
                FinishedGame();
                GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
            }
        }
    }
    /// <summary>
    /// Correct only for question 1.
    /// </summary>
    public void Botao1() //Botao da resposta 1
    {
        if (Ended == false)
        {
            switch (Question)
            {
                case 1://Primeira pergunta - Correta
                    ObjDestroy(Anime1.gameObject, AnimeA1.gameObject);
                    Acertou(Anime2, AnimeA2, "Canada", "Egipt", "EUA", "Where are you travelling to?");
                    break;
                case 2://Segunda pergunta - Incorreta
                    Erro(Btn1);
                    break;
                case 3://Terceira pergunta - Incorreta
                    Erro(Btn1);
                    break;
                case 4://Quarta pergunta - Incorreta
                    Erro(Btn1);
                    break;
            }
        }
    }

    /// <summary>
    /// Correct for questions 3 and 4. Question 4 ends the game as a win instead of loading another
    /// plane.
    /// </summary>
    public void Botao2()//Botao da resposta 2
    {
        if (Ended == false)
        {
            switch (Question)
            {
                case 1://Primeira pergunta - Incorreta
                    Erro(Btn2);
                    break;
                case 2://Segunda pergunta - Incorreta
                    Erro(Btn2);
                    break;
                case 3:// terceira pergunta - Correta
                    ObjDestroy(Anime3.gameObject, AnimeA3.gameObject);
                    Acertou(Anime4, AnimeA4, "Japan", "Indonesia", "Korea", "Where are you travelling to?");
                    break;
                case 4://Quarta pergunta - Correta
                    Encerrar = 2;
                    break;
            }
        }
    }

    /// <summary>
    /// Correct only for question 2.
    /// </summary>
    public void Botao3()//Botao da resposta 3
    {
        if (Ended == false)
        {
            switch (Question)
            {
                case 1://Primeira pergunta - Incorreta
                    Erro(Btn3);
                    break;
                case 2://Segunda pergunta - Correta
                    ObjDestroy(Anime2.gameObject, AnimeA2.gameObject);
                    Acertou(Anime3, AnimeA3, "Chile", "Madagascar", "Mexico", "Where are you travelling to?");
                    break;
                case 3://Terceira pergunta - Incorreta
                    Erro(Btn3);
                    break;
                case 4://Quarta pergunta - Incorreta
                    Erro(Btn3);
                    break;
            }
        }
    }
    //Metodo de quando o jogador erra
    void Erro(Text Texto)
    {
        Texto.fontSize = 18;
        Texto.color = Color.red;
        Texto.text = "Check your answer"; //Noticação de erro
        VidasN--;//Reduz a vida em 1
        // The buttons stop at zero through Ended, so VidasN never goes negative.
        if (VidasN == 0)//Se acabarem as vidas, o jogo termina
        {
            Encerrar = 1;
            Ended = true;
        }
        // Lives are at most 5, so one leading zero pads them, for example 4 shows as "04".
        Vidas.text = "0" + VidasN;
    }
    //Método de quando o jogador acerta
    void Acertou(Animator anime, Animator animeA, string op1, string op2, string op3, string dist)
    {
        anime.SetBool("Appear", true);
        animeA.SetBool("Appear", true);

        // This must change here so the next click is judged against the new question.
        Question++;//Lista a próxima Pergunta
        Btn1.fontSize = 36;
        Btn1.color = Color.black;
        Btn1.text = op1;
        Btn2.fontSize = 36;
        Btn2.color = Color.black;
        Btn2.text = op2;
        Btn3.fontSize = 36;
        Btn3.color = Color.black;
        Btn3.text = op3;
        Distancia.text = dist;
    }
    //Método que destroi os objetos aviões
    void ObjDestroy(GameObject obj1, GameObject obj2)
    {
        Destroy(obj1);
        Destroy(obj2);
    }

    void AcertouUltimo()
    {
    }
}
