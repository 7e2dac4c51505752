/*
 * Counts points in a three-stage drag-and-match game and switches stages from the count. Each
 * correct placement by MoveSystemMaterials calls AddPoints, and Update checks the count every
 * frame: 6 shows bag1, 7 hides bag2 and moves to stage 2, 15 shows bag2, 16 moves to stage 3, and
 * 17 or more shows the win button. Setup waits for the resources finder, then clears the static
 * and GameControl flags and hides the later stages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CheckWinMaterials : MonoBehaviour
{
    public static bool finishedGame;
    public static bool ended;
    int index;
    int pointstoWin;
    int currentPoints;
    public GameObject container;
    public GameObject tutorial;
    public GameObject stage1;
    public GameObject stage2;
    public GameObject stage3;
    public GameObject buttonWin;
    public GameObject bag1;
    public GameObject bag2;

    public int nmberItens; 
    public static int stage;

    public Text textStage;

    // Start is called before the first frame update
    void Start()
    {
       StartCoroutine(WaitForDownload());
    }

    IEnumerator WaitForDownload()
    {
        while(!GamesResourcesFinder.instance.gameReady)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.2f);
        ended = false;
        finishedGame = false;
        GameControl game = GameObject.Find("GameControl").GetComponent<GameControl>();
        game.ended = false;
        game.finishedGame = false;
        game.failedGame = false;
        //Desabilitando os objetos do jogo que estão no canvas
        stage2.SetActive(false);
        stage3.SetActive(false);
        // Found by name here, replacing any value set in the Inspector.
        textStage = GameObject.Find("TxtStage").GetComponent<Text>();
        buttonWin.SetActive(false);
        bag1.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        //Escrevendo as informações na tela
        Debug.Log(currentPoints);
       // Branches test exact counts, so a stage switch repeats every frame while the count stays
       // at that value and stops once the next point arrives; the objects keep their last active
       // state.
       if (currentPoints == 7 )
       {
           bag2.SetActive(false);
           stage = 2;
            stage1.SetActive(false);
            stage2.SetActive(true);
            textStage.text = "MATCH THE SCHOOL SUPPLIES: Pencil, Pen, Sharpener, Stapler, Ruler, Eraser, Glue and Scissors"; 
       }
       else if(currentPoints == 16)
       {
            stage = 3;
            stage2.SetActive(false);
            stage3.SetActive(true);
            textStage.text = "My school Supplies";
       }
       else if(currentPoints >= 17)
       {
            buttonWin.SetActive(true);
       }
       else if(currentPoints == 6)
       {
           bag1.SetActive(true);
       }else if(currentPoints == 15)
       {
           bag2.SetActive(true);
       }
    }
        public void AddPoints()
        //Contador de pontos 
        {
            currentPoints++;
        }
        /// <summary>
        /// Sets finishedGame on the scene's GameControl; what happens next is left to GameControl.
        /// </summary>
        public void win ()
        {
            //Instanciado jogo 
            GameControl game = GameObject.Find("GameControl").GetComponent<GameControl>();
            game.finishedGame = true;
            
        } 
        void Lost(){}   
    }
