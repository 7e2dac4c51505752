/*
 * Tracks egg count and lives for the runner, updates their counters and animations, and drives
 * respawn or game end when the player dies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EasterRun_Manager : MonoBehaviour
{

    Animator anim;

    public int coins;
    public Text eggTxt;
    public Text livesTxt;
    public Text oldTxt;
    /// <summary>
    /// Starts at 3; the game ends only when it goes below 0.
    /// </summary>
    int lives = 3;

    public static EasterRun_Manager instance;

    ParticleSystem ps;

    /// <summary>
    /// Needs an object named Particle System and a GameControl instance; both life counters start
    /// at 03X.
    /// </summary>
    public void Awake()
    {
        
        instance = this;
        anim = GetComponent<Animator>();
        ps = GameObject.Find("Particle System").GetComponent<ParticleSystem>();
        GameControl.instance.StartedGame();
        livesTxt.text = "03" + "X";
        oldTxt.text = "03" + "X";
    }

    /// <summary>
    /// Shows current lives and the previous count: with lives 2 the texts read 02X and 03X.
    /// </summary>
    public void UpdateTxt()
    {
        int oL = lives + 1;
        livesTxt.text = lives.ToString("00") + "X";
        oldTxt.text = oL.ToString("00") + "X";
    }

    public void GameStart()
    {
        EasterRun_Player.instance.Liberate();
    }

    /// <summary>
    /// The particle burst plays at the egg's position only when a transform is given; the counter
    /// is zero-padded, 7 showing as 00007.
    /// </summary>
    public void AddCoin(Transform pos = null)
    {
        if(pos != null)
        {
            ps.transform.position = pos.position;
            ps.Play();
        }


        coins++;
        eggTxt.text = coins.ToString("00000");
        anim.SetTrigger("AddEgg");
        
    }

    /// <summary>
    /// Starting from 3, deaths leave 2, 1 and 0 and each respawns after a second; the fourth takes
    /// lives to -1 and finishes the game.
    /// </summary>
    public void LoseHealth()
    {
        lives--;


        if (lives >= 0)
        {
            int oL = lives + 1;
            StartCoroutine(WaitToRespawn());
            anim.SetTrigger("Death");
            oldTxt.text = oL.ToString("00") + "X";
        }
        else
        {
            GameControl.instance.FinishGame(false);

        }
    }

    /// <summary>
    /// Chunks are reset before the player, so the player reappears on a restored track.
    /// </summary>
    IEnumerator WaitToRespawn()
    {
        yield return new WaitForSeconds(1);
        EasterRun_ChunkMaster.instance.Respawn();
        EasterRun_Player.instance.Respawn();
    }
}
