/*
 * Runs a three-stage chopping game paced by the static Fruit.score. At 10 points it swaps in the
 * second stage's panel and label, at 20 the third, and at 30 it marks the game finished. The
 * static stage tells Fruit which target label a hit must match. ShowStage changes it only after a
 * two-second delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ControllerSpwanStage : MonoBehaviour
{

    /// <summary>
    /// Holds 0, 1 or 2 and selects the label that Fruit.CheckedR compares against.
    /// </summary>
    public static int stage;

    public static ControllerSpwanStage instance;
    public GameObject goStage, goStage2, goStage3, txtstage, txtstage2, txtstage3;
    int index;
    Text txtStage;
    Animator anim_Stage;
    FruitSpawn fruitSpawn;
    public static bool finishedGame;
    public static bool ended;
    /// <summary>
    /// Counts the thresholds already handled, so each one fires only once.
    /// </summary>
    int stageactual;
    private void Start()
    {
        ended=false;
        finishedGame=false;   
        GameControl c = GameObject.Find("GameControl").GetComponent<GameControl>();
        c.ended = false;
        c.finishedGame = false;    
        c.failedGame = false;    
        txtStage = GameObject.Find("TextChop").GetComponent<Text>();
        anim_Stage = GameObject.Find("TextChop").GetComponent<Animator>();
        fruitSpawn = FindObjectOfType<FruitSpawn>();
        
        // Both statics outlive scene loads, so they are reset here.
        stage = 0;
        Fruit.score = 0;

        goStage2.SetActive(false);
        goStage3.SetActive(false);

        // A zero scale hides these labels while keeping them active.
        txtstage2.transform.localScale = new Vector3(0f, 0f, 0f);
        txtstage3.transform.localScale = new Vector3(0f, 0f, 0f);
        anim_Stage.SetTrigger("StageAnim");

    }

    private void Update()
    {
        Debug.Log(stage);
        // For example, when score reaches 10, stageactual becomes 1 and the label changes at once.
        // stage stays 0 until ShowStage sets it to 1 two seconds later, so hits in that window are
        // still checked against the first stage's label.
        if (Fruit.score >= 10 && stageactual == 0)
        {
            txtStage.text = "CHOP VEGETABLES";
            anim_Stage.SetTrigger("StageAnim");
            goStage.SetActive(false);
            txtstage.transform.localScale = new Vector3(0f, 0f, 0f);
            StartCoroutine(ShowStage(1));
            stageactual++;
        }
        else if (Fruit.score >= 20 && stageactual == 1)
        {
            txtStage.text = "CHOP FRUITS AND VEGETABLES";
            anim_Stage.SetTrigger("StageAnim");
            goStage2.SetActive(false);
            txtstage2.transform.localScale = new Vector3(0f, 0f, 0f);
            StartCoroutine(ShowStage(2));
            stageactual++;
        }


        if(Fruit.score >= 30 && stageactual == 2)
        {
            win();
            // Moving stageactual to 3 keeps win from being called again on later frames.
            stageactual++;
        }
    }
   
    IEnumerator ShowStage(int stageact)
    {
        yield return new WaitForSeconds(2f);
        switch (stageact)
        {
            case 1:
                goStage2.SetActive(true);
                txtstage2.transform.localScale = new Vector3(1f, 1f, 1f);
                stage = 1;
                
                break;

            case 2:
                goStage3.SetActive(true);
                txtstage3.transform.localScale = new Vector3(1f, 1f, 1f);
                stage = 2;
                
                break;

        }

    }
    void win(){
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }
}
