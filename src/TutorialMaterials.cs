using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial pager: every button press fires DoAnime to step the animation.
/// </summary>
public class TutorialMaterials : MonoBehaviour
{
    public static bool finishedGame;
    public static bool ended;
    int index; 
    public Animator WinPanel;
    public Animator ani_mate;
    public  GameObject tutorial;
    
    // Start is called before the first frame update
    void Start()
    {

        // The static and GameControl flags are reset at scene start so a finished earlier game
        // does not carry over.
        ended = false;
        finishedGame = false;
        //Instanciando o controle do jogo 
        GameControl game = GameObject.Find("GameControl").GetComponent<GameControl>();
        game.ended = false;
        game.finishedGame = false;
        game.failedGame = false;
        //Esse que alterna as imagens na animação no tutorial baseado no button apertado 
        ani_mate.SetTrigger("DoAnime");
    }
    public void Action_Button()
    {
        ani_mate.SetTrigger("DoAnime");
    }
    public void FinalButton()
    {
        win();
    }
    void win ()
        {
            //Instanciado o objeto para mudar de cena
            GameControl game = GameObject.Find("GameControl").GetComponent<GameControl>();
            // Setting this flag tells GameControl the activity is done.
            game.finishedGame = true;
        }
}
