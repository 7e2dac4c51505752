/*
 * Moves the player along a ladder of positions: a correct answer steps one position up and a wrong
 * one steps down. Each move lerps the player and then shows the question for the new position. A
 * move to an index equal to the question count finishes the game instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class A14LGameManager : MonoBehaviour
{
    public static A14LGameManager instance;

    public Transform player;
    public List<Transform> positions = new List<Transform>();
    /// <summary>
    /// This is the starting position index, and the first question shown is the one with this
    /// index.
    /// </summary>
    public int currentIndex = 8;

    private void Awake()
    {
        instance = this;
        StartCoroutine(WaitToRetry());
    }

    public void GoUp()
    {
        MoveTo(currentIndex + 1);
    }

    public void GoDown()
    {
        if(currentIndex > 0)
        {
            MoveTo(currentIndex - 1);
        }
        else
        {
            // At the bottom a wrong answer does not move the player, and the same question is set
            // up again after one second.
            StartCoroutine(WaitToRetry());
        }
    }

    IEnumerator WaitToRetry()
    {
        yield return new WaitForSeconds(1f);
        A14LQuestionManager.instance.SetupQuestion(currentIndex);
        A14LQuestionManager.instance.ShowQuestion();
    }

    public void MoveTo(int i)
    {
        StartCoroutine(DoMovement(currentIndex, i));
    }

    IEnumerator DoMovement(int from, int to)
    {
        if(A14LQuestionManager.instance.CanFinish(to) == false)
        {
            // The player is moved in steps of 0.01 along the path, with a 0.01 second wait between
            // steps, so a move takes about a second or more.
            for (float i = 0f; i < 1f; i += 0.01f)
            {
                player.position = Vector3.Lerp(positions[from].position, positions[to].position, i);
                yield return new WaitForSeconds(0.01f);
            }
            // currentIndex changes only after the move, so the next question is the one for the
            // new position.
            currentIndex = to;
            A14LQuestionManager.instance.SetupQuestion(currentIndex);
            A14LQuestionManager.instance.ShowQuestion();
            Debug.Log(" :D ");
        }
        else
        {
            GameControl.instance.FinishGame(false);
        }
    }
}
