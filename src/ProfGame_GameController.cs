using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picture quiz: each round shows a name and four images, one of which is correct. Dragging the
/// correct image up reveals the character and plays its sound.
/// </summary>
public class ProfGame_GameController : MonoBehaviour
{

    [System.Serializable]
    public class Questao
    {
        public int spriteRight; // Indica o indice do sprite certo nas sprites
        public Sprite spriteCharacter; // Indica o sprite da questao
        public string name; // Indica o nome da questao
        public AudioClip clip; //Indica o audio da questao
    }

    //Lista dos sprites que sao possiveis apontarem como certo
    public List<Sprite> objects;
    //Lista de todas as questoes
    public List<Questao> questoes;
    //Lista dos sprites de base, A base é onde as imagens serao reveladas e os botoes de escolha em cima
    public List<Image> modelObjects;
    //Indica a questao que esta respondendo atualmente
    int actualQuestion = 0;
    //Texto do nome
    Text txtNome;
    public static ProfGame_GameController instance;
    //Sprite base 
    public Sprite spriteBase;
    bool ended = false;
    bool finishedGame = false;
    AudioSource audioSource;

    /// <summary>
    /// txtNome must be found before StartAQuestion, because StartAQuestion writes the first name
    /// into it.
    /// </summary>
    void Awake()
    {
        instance = this;
        txtNome = GameObject.Find("TxtNome").GetComponent<Text>();
        StartAQuestion();
        ended = false;
        finishedGame = false;
        GameControl gameControl = GameObject.Find("GameControl").GetComponent<GameControl>();
        gameControl.ended = false;
        gameControl.finishedGame = false;
        gameControl.failedGame = false;
        audioSource = gameObject.AddComponent<AudioSource>();

        audioSource.loop = false;
        audioSource.playOnAwake = false;
    }

    public void AnsweredRight()
    {
        // StartAQuestion has already incremented actualQuestion, so the question being answered is
        // actualQuestion - 1.
        GameObject.Find("ImgBase").GetComponent<Image>().sprite = questoes[actualQuestion - 1].spriteCharacter;
        GetComponent<Animator>().SetTrigger("right");

        audioSource.clip = questoes[actualQuestion - 1].clip;
        audioSource.Play();

    }

    /// <summary>
    /// When every question has been used, this reports the win instead of building a round.
    /// </summary>
    void StartAQuestion()
    {
        if (actualQuestion >= questoes.Count)
        {
            Win();
        } else
        {
            GameObject.Find("ImgBase").GetComponent<Image>().sprite = spriteBase;

            List<Sprite> spritesList = new List<Sprite>();
            spritesList.AddRange(objects);

            // Needs at least 4 modelObjects and 4 objects. Four distinct images are drawn at
            // random without replacement, so the correct answer lands in a random slot.
            List<Image> ActualImages = new List<Image>();
            List<Image> modelColectiveList = new List<Image>();
            modelColectiveList.AddRange(modelObjects);

            txtNome.text = questoes[actualQuestion].name;

            //criar lista de imagens
            for (int i = 0; i < 4; i++)
            {
                int chosedOneInt = Random.Range(0, modelColectiveList.Count);
                ActualImages.Add(modelColectiveList[chosedOneInt]);
                modelColectiveList.RemoveAt(chosedOneInt);
            }

            //Colocar os sprites
            for (int i = 0; i < 4; i++)
            {
                Sprite chosedOneSprite;

                // The correct sprite is taken first, while spritesList still matches objects. This
                // means spriteRight is an index into the full objects list. The other three are
                // random and are never the same as the correct one.
                if (i == 0)
                {
                    int indexRightOne = questoes[actualQuestion].spriteRight; 
                    chosedOneSprite = spritesList[indexRightOne];
                    ActualImages[i].gameObject.GetComponent<ProfGame_DragNDrop>().rightOne = true;
                    spritesList.RemoveAt(indexRightOne);
                }
                else
                {
                    int chosedOneInt = Random.Range(0, spritesList.Count);
                    chosedOneSprite = spritesList[chosedOneInt];
                    ActualImages[i].gameObject.GetComponent<ProfGame_DragNDrop>().rightOne = false;
                    spritesList.RemoveAt(chosedOneInt);
                }

                    ActualImages[i].sprite = chosedOneSprite;

                // Resets position and scale so that a piece moved in the last round starts back in
                // its slot.
                ActualImages[i].gameObject.transform.localPosition = Vector3.zero;
                ActualImages[i].gameObject.transform.localScale = new Vector3(1, 1, 1);

            }

            actualQuestion++;
        }
      
    }

    void Win()
    {
        GameControl gameControl = GameObject.Find("GameControl").GetComponent<GameControl>();
        gameControl.finishedGame = true;
    }

}
