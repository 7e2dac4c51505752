/*
 * A MonoBehaviour whose Start and Update are empty, so it adds no behavior.
 */
using UnityEngine;


public class Maze_Enemy : MonoBehaviour
{

    void Start()
    {
        
    }


    void Update()
    {
        
    }

}
