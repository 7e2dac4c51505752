/*
 * Sets up the family-tree matching round. Awake collects the drop targets under FamilyTree, resets
 * GameControl's finish flags and deals each target's answer to a randomly chosen tile under
 * AnswerPanel. AddToAnswered counts matches and sets finishedGame once the count equals
 * questions.Count. WonGame fires the Won trigger, then sets both finish flags after four real-time
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

[System.Serializable]
public class A3FT_Question
{
    public string questionName;
    public A3FT_Answer thisAnswer;
}

public class A3FT_QuestionManager : MonoBehaviour
{

    public List<A3FT_Dropper> questions;
    Animator canvasAnim;
    /// <summary>
    /// Pool of unused target indices, 0 to droppers.Count - 1, drawn without replacement.
    /// </summary>
    List<int> possibleAnswers = new List<int>();
    int questionsAnswered = 0;
    Transform answerContainer;

    private void Awake()
    {
        canvasAnim = GameObject.Find("A3FTCanvas").GetComponent<Animator>();

        //Setup all the list
        List<A3FT_Dropper> droppers = new List<A3FT_Dropper>();
        answerContainer = GameObject.Find("AnswerPanel").transform;

        droppers.AddRange(GameObject.Find("FamilyTree").GetComponentsInChildren<A3FT_Dropper>());

        for (int i = 0; i < droppers.Count; i++)
        {
            possibleAnswers.Add(i);
        }

        GameControl gamec = GameObject.Find("GameControl").GetComponent<GameControl>();
        gamec.finishedGame = false;
        gamec.ended = false;
        questions.AddRange(droppers);

        PrepareAnswers();


    }

    public void PrepareAnswers()
    {
        for (int i = 0; i < questions.Count; i++)
        {
            // Example with three targets: the pool is {0,1,2}. Drawing position 1 gives answer 1
            // to tile 0 and leaves {0,2}, so no target index is dealt twice.
            int chosenIndex = Random.Range(0, possibleAnswers.Count);
            int chosenAnswerIndex = possibleAnswers[chosenIndex];
            answerContainer.GetComponentsInChildren<A3FT_Dragger>()[i].SetupThis(chosenAnswerIndex, questions[chosenAnswerIndex].thisQuestion.thisAnswer);
            // Tile and target now hold the same chosenAnswerIndex, which is the value
            // A3FT_Dropper.OnDrop compares.
            questions[chosenAnswerIndex].index = chosenAnswerIndex;
            possibleAnswers.RemoveAt(chosenIndex);
        }
    }

    public void AddToAnswered()
    {
        questionsAnswered++;
        // Equality is checked right after each increment, so the finish flag is set once, when the
        // last target is filled.
        if(questionsAnswered == questions.Count)
        {
            GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
        }
    }

    public IEnumerator WonGame()
    {
        canvasAnim.SetTrigger("Won");
        yield return new WaitForSecondsRealtime(4f);
        GameControl gameControl = GameObject.Find("GameControl").GetComponent<GameControl>();
        gameControl.finishedGame = true;
        gameControl.ended = true;


    }
}
