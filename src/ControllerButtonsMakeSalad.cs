/*
 * Drives the salad scene's two pages of fruit buttons and its ending. Start resets the static
 * flags and GameControl's flags, then shows the first page. btnAvancar and btnVoltar swap between
 * the banana/water/kiwi/orange/mamao page and the apple/lemon/morang/pera page. EndGame plays the
 * end animation and, four seconds later, marks GameControl's game as finished.
 */
using UnityEngine;
using System.Collections;

public class ControllerButtonsMakeSalad : MonoBehaviour
{
    public GameObject btnbanana;
    public GameObject btnwater;
    public GameObject btnmamao;
    public GameObject btnkiwi;
    public GameObject btnorange;
    public GameObject btnapple;
    public GameObject btnlemon;
    public GameObject btnmorang;
    public GameObject btnpera;
    public GameObject btnavancar;
    public GameObject btnvoltar;
    public Animator end_Anim;

    /// <summary>
    /// Static fields keep their values across a scene reload, so Start sets both flags back to
    /// false.
    /// </summary>
    public static bool finishedGame = false;

    public static bool ended = false;

    private void Start()
    {
        ended = false;
        finishedGame = false;

        // Finds the object by the exact name "GameControl"; this fails if no object has that name.
        GameControl gameControl = GameObject.Find("GameControl").GetComponent<GameControl>();
        gameControl.ended = false;
        gameControl.finishedGame = false;
        gameControl.failedGame = false;

        // btnavancar is not changed here, so its starting state comes from the scene.
        btnvoltar.SetActive(false);
        btnapple.SetActive(false);
        btnlemon.SetActive(false);
        btnmorang.SetActive(false);
        btnpera.SetActive(false);
    }

    public void btnVoltar()
    {
        btnvoltar.SetActive(false);
        btnbanana.SetActive(true);
        btnwater.SetActive(true);
        btnkiwi.SetActive(true);
        btnorange.SetActive(true);
        btnmamao.SetActive(true);

        btnapple.SetActive(false);
        btnlemon.SetActive(false);
        btnmorang.SetActive(false);
        btnpera.SetActive(false);
        btnavancar.SetActive(true);
    }
    public void btnAvancar()
    {
        btnvoltar.SetActive(true);
        btnbanana.SetActive(false);
        btnwater.SetActive(false);
        btnkiwi.SetActive(false);
        btnorange.SetActive(false);
        btnmamao.SetActive(false);

        btnapple.SetActive(true);
        btnlemon.SetActive(true);
        btnmorang.SetActive(true);
        btnpera.SetActive(true);
        btnavancar.SetActive(false);
    }

    public void EndGame()
    {
        end_Anim.SetTrigger("Endgame");
        StartCoroutine(espera(4f));
    }

    void win()
    {
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }

    IEnumerator espera(float wait)
    {
        // This wait uses scaled time, so with Time.timeScale at 0 it does not end.
        yield return new WaitForSeconds(wait);
        win();
    }
}
