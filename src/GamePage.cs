/*
 * Drives one game card in the menu. fakeStart fills the card's two texts from the GameInfo at
 * Games/<tagGame>/Info and tints the circle and particles with the light group color. StartGame
 * passes tagGame to GameControl, which later calls EndGame to show a win or loss message. The
 * other public methods send the Animator a random sort number and a special-animation flag.
 */
using UnityEngine;
using UnityEngine.UI;


public class GamePage : MonoBehaviour
{
    private Animator thisAnime;
    private GeneralScript.GroupColors groupthis;


    public Image circle;
    public ParticleSystem particles;


    public string tagGame;
    public string gameName;

    // Start is called before the first frame update
    void Start()
    {
        thisAnime = GetComponent<Animator>();
    }



    public void generateRandomNumber()
    {
        // The integer overload excludes the upper bound, so SortNbr ranges from 0 to 9.
        int ind = Random.Range(0, 10);
        thisAnime.SetInteger("SortNbr", ind);
    }

    public void especialAnime()
    {
        thisAnime.SetBool("DoneEspecial", true);
    }

    public void fakeStart(GeneralScript.GroupColors colors)
    {
        // Depends on child order: the first Text gets the name and the second gets the
        // description.
        Text[] texts = GetComponentsInChildren<Text>();
        Debug.Log(tagGame);
        GameInfo gameInfo = Resources.Load<GameObject>("Games/" + tagGame + "/Info").GetComponent<GameInfo>();
        texts[0].text = gameInfo.gameName;
        texts[1].text = gameInfo.gameDesc;
        circle.color = colors.clara;
        ParticleSystem.MainModule main = particles.main;
        // Particles use the light group color at 15% opacity.
        main.startColor = new Color(colors.clara.r, colors.clara.g, colors.clara.b, 0.15f);
        groupthis = colors;
    }

    public void StartGame()
    {
        GameObject.Find("GameControl").GetComponent<GameControl>().StartGame(tagGame);
    }

    public void EndGame(bool won)
    {
        Text[] texts = GetComponentsInChildren<Text>();
        GameInfo gameInfo = Resources.Load<GameObject>("Games/" + tagGame + "/Info").GetComponent<GameInfo>();
        if (won)
        {
            // Removes the first <<...>> span, markers included. For "Quiz <<x>>", indicehtml is 5
            // and ">>" sits at 8, so 8+2-5 = 5 characters are removed, leaving "Quiz ". The field
            // itself is overwritten.
            int indicehtml = gameName.IndexOf("<<");
            if (indicehtml >= 0)
            {
                gameName = gameName.Remove(indicehtml, gameName.IndexOf(">>") + 2 - indicehtml);
            }

            texts[0].text = "Congratulations!";
            texts[1].text = "You completed the game " + gameName;

            ParticleSystem WinParticle = transform.Find("WinParticles").GetComponent<ParticleSystem>();
            ParticleSystem WinParticleLoop = transform.Find("WinParticlesLoop").GetComponent<ParticleSystem>();
            
            WinParticle.Play();
            WinParticleLoop.Play();


            Text txtgame = transform.Find("Nome").GetComponent<Text>();
            Text txtdesc = transform.Find("Desc").GetComponent<Text>();
            txtgame.color = Color.white;
            // Win styling: white texts and button, the button at half scale, and the Fundo
            // background made fully opaque while its RGB is kept.
            txtdesc.color = new Color(0.87f, 0.87f, 0.87f, 1f);
            Image btnGame = transform.Find("StartGame").GetComponent<Image>();
            btnGame.color = Color.white;
            btnGame.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            Image backGA = transform.Find("Fundo").GetComponent<Image>();
            Color corbebe = backGA.color;
            corbebe.a = 1;
            backGA.color = corbebe;

        }
        else
        {
            texts[0].text = "Too bad";
            texts[1].text = "Better luck next time";
        }
    }
}
