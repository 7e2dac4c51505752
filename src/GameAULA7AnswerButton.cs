/*
 * Component whose Start and Update callbacks have empty bodies, so it does nothing each frame.
 */
using UnityEngine;

public class GameAula7AnswerButton : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
