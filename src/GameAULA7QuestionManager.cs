/*
 * Holds an inspector-edited question list and, in Awake, caches the Animator on the same
 * GameObject before any Start call runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameAula7QuestionManager : MonoBehaviour
{
    [SerializeField]
    public List<GameAula7QuestionBehaviour> questions = new List<GameAula7QuestionBehaviour>();
    private int currentIndex;

    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

}
