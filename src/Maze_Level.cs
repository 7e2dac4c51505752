/*
 * One maze level: on Awake it stops the player, collects its pathfinding enemies and answer zones,
 * records where each enemy starts and sends them after the Player. StartLevel unfreezes everything
 * at zoeSpawn, while RestartLevel puts the player and enemies back at their recorded positions and
 * re-arms the answers.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
public class Maze_Level : MonoBehaviour
{
    public Transform zoeSpawn;

    List<AIPath> enemies = new List<AIPath>();
    List<Vector3> defaultSpawns = new List<Vector3>();

    List<Maze_Answer> answers = new List<Maze_Answer>();

    Maze_Player player;

    public void Awake()
    {
        enemies.AddRange(GetComponentsInChildren<AIPath>());
        answers.AddRange(GetComponentsInChildren<Maze_Answer>());
        player = GameObject.Find("Player").GetComponent<Maze_Player>();
        player.Kill();

        SetupLevel();
    }
    public bool hasAwoken()
    {
        // True only when the level has at least two enemies and at least two answers.
        if(enemies.Count > 1 && answers.Count > 1)
        {
            return true;
        }else
        {
            return false;
        }
    }
    public void SetupLevel()
    {
        for(int i = 0; i < enemies.Count; i++)
        {
            // defaultSpawns shares its indices with enemies, which RestartLevel relies on to
            // return each enemy to its own start.
            defaultSpawns.Add(enemies[i].transform.position);
            enemies[i].GetComponent<AIDestinationSetter>().target = GameObject.Find("Player").transform;
        }
        for(int i = 0; i < answers.Count; i++)
        {
            answers[i].canActivate = true;
            answers[i].UpdateText();
        }
    }
    public void StartLevel()
    {
        player.transform.position = zoeSpawn.position;
        for(int i = 0;i < enemies.Count; i++)
        {
            enemies[i].canMove = true;
        }
        for(int i = 0; i < answers.Count; i++)
        {
            answers[i].canActivate = true;
        }
        player.canMove = true;
        Debug.Log("Started");

    }
    public void RestartLevel()
    {
        player.Kill();
        for(int i = 0; i < enemies.Count; i++)
        {
            enemies[i].transform.position = defaultSpawns[i];
            // Enemies stay frozen until StartLevel sets canMove again.
            enemies[i].canMove = false;
        }
        for(int i = 0; i < answers.Count; i++)
        {
            answers[i].ResetThis();
        }
        player.transform.position = zoeSpawn.position;
    }
}
