/*
 * Runs a mini-game on top of the main scene and then returns to it. StartGame remembers the main
 * camera and canvas and loads the game's GameInfo. StartTutorial then shows an optional tutorial
 * and a dim overlay, spawns the game prefab, hides the original canvas and camera, and fades in
 * music. The game reports its outcome through FinishGame, and FixedUpdate handles it once: it
 * restores the scene, reports to GeneralScript and tells the GamePage named "2". StartedGame must
 * clear the flags before another outcome can be detected.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameControl : MonoBehaviour
{
    public bool finishedGame = false;
    public bool failedGame = false;
    public bool inGame = false;
    /// <summary>
    /// Score passed to GeneralScript.CompleteGame on both win and loss; it defaults to 1 and is not
    /// changed here.
    /// </summary>
    public int noteGame = 1;
    /// <summary>
    /// Set in Awake, so the last GameControl to wake is the one referenced.
    /// </summary>
    public static GameControl instance;
    /// <summary>
    /// Latches after an outcome is handled so FixedUpdate reacts only once; Awake and StartedGame
    /// clear it.
    /// </summary>
    public bool ended = false;

    GameObject originalCamera;
    GameObject originalCanvas;
    public GameObject gameCreate;
    Camera originalMainCamera;

    AudioSource musicPlayer;

    void Awake()
    {
        ended = false;
        instance = this;
    }

    public void SetOriginalCanvasActive()
    {
        originalCanvas.GetComponent<CanvasGroup>().interactable = true;
        originalCanvas.GetComponent<CanvasGroup>().alpha = 1;
        originalCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

    public void SetOriginalCanvasInactive()
    {
        originalCanvas.GetComponent<CanvasGroup>().interactable = false;
        originalCanvas.GetComponent<CanvasGroup>().alpha = 0;
        originalCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void StartGame(string tagGame)
    {
        inGame = true;
        // Captured before the game spawns so endWin and endLost can reactivate the same camera and
        // canvas; the lookups depend on the object names "Main Camera" and "Canvas".
        originalMainCamera = Camera.main;
        originalCamera = GameObject.Find("Main Camera");
        originalCanvas = GameObject.Find("Canvas");
        Debug.Log("Inciando jogo Games/" + tagGame + "/Info");
        // The Info prefab under Games/<tag>/ must exist and carry a GameInfo component.
        StartCoroutine(StartTutorial(Resources.Load<GameObject>("Games/" + tagGame + "/Info").GetComponent<GameInfo>(), tagGame));
    }

    public void StartedGame()
    {
        ended = false;
        finishedGame = false;
        failedGame = false;
    }


    public void FinishGame(bool failed = false)
    {
        finishedGame = true;
        failedGame = failed;
    }


    IEnumerator StartTutorial(GameInfo gameInfo, string idgames)
    {
        if (gameInfo.tutorial != null)
        {
            GameObject tutorial = Instantiate(gameInfo.tutorial);
            // The tutorial stays at least four seconds, then until a frame where the left mouse
            // button is held.
            yield return new WaitForSecondsRealtime(4f);
            while (Input.GetMouseButton(0) == false)
            {
                yield return new WaitForEndOfFrame();
            }
            Destroy(tutorial);
        }

        // The overlay is parented to the original canvas, so it is created while that canvas is
        // still shown and removed right after the game spawns.
        CreateWaitScene();
        yield return new WaitForSecondsRealtime(0.25f);

        // Renamed so the instance is called "Game" instead of carrying Unity's "(Clone)" suffix.
        gameCreate = Instantiate(Resources.Load<GameObject>("Games/" + idgames + "/Game"));
        gameCreate.name = "Game";

        DestroyWaitScene();
        SetOriginalCanvasInactive();
        originalCamera.SetActive(false);

        // The enum member's name is used as the clip name under Resources/GamesSong; "nenhuma"
        // skips music.
        string musicName = gameInfo.music.ToString();
        if (musicName != "nenhuma")
        {
            AudioClip music = Resources.Load<AudioClip>("GamesSong/" + musicName);
            StartCoroutine(StartMusic(music));
        }
    }

    void CreateWaitScene()
    {
        GameObject back = new GameObject();
        back.transform.SetParent(originalCanvas.transform, false);
        back.AddComponent<Image>().color = new Color(0, 0, 0, 0.75f);
        // Scaled 20 times up from the Image's default rect size.
        back.transform.localScale = new Vector3(20, 20, 20);
        back.name = "GameLoad";
    }

    void DestroyWaitScene()
    {
        // Looked up by name, so only the first object named GameLoad is destroyed.
        Destroy(GameObject.Find("GameLoad"));
    }


    IEnumerator StartMusic(AudioClip clip)
    {
        // Each call adds a new AudioSource to this object, and StopMusic destroys whichever one
        // musicPlayer holds.
        musicPlayer = gameObject.AddComponent<AudioSource>();
        musicPlayer.loop = true;
        musicPlayer.clip = clip;
        musicPlayer.volume = 0;
        musicPlayer.Play();

        // Volume rises by 0.1 per second of frame time: at 60 fps, deltaTime is about 0.0167, so
        // each frame adds about 0.00167 and reaching 0.1 takes about one second. The assignment
        // after the loop trims any overshoot.
        while (musicPlayer.volume < 0.1f)
        {
            float dif = Time.deltaTime * 0.1f;
            musicPlayer.volume += dif;
            yield return new WaitForEndOfFrame();
        }

        musicPlayer.volume = 0.1f;
    }

    IEnumerator StopMusic()
    {
        if (musicPlayer != null)
        {
            // Fades at 0.25 per second, so starting from 0.1 it reaches zero in about 0.4 seconds
            // before the source is removed.
            while (musicPlayer.volume > 0)
            {
                float dif = Time.deltaTime * 0.25f;
                musicPlayer.volume -= dif;
                yield return new WaitForEndOfFrame();
            }
            Destroy(musicPlayer);
        }
    }


    /// <summary>
    /// Polls the outcome flags on every physics step; failure takes priority, because the win
    /// branch needs failedGame to be false.
    /// </summary>
    void FixedUpdate()
    {

        if (!ended)
        {
            if (finishedGame && !failedGame)
            {
                StartCoroutine(endWin());
                ended = true;
                StartCoroutine(WaitAndEndGame(true));
            }

            if (failedGame)
            {
                StartCoroutine(endLost());
                ended = true;
                StartCoroutine(WaitAndEndGame(false));

            }


        }
    }

    IEnumerator WaitAndEndGame(bool state)
    {
        // Waiting to the end of the frame lets the restored canvas become active before
        // GameObject.Find, which only finds active objects, looks up "2".
        yield return new WaitForEndOfFrame();
        GameObject.Find("2").GetComponent<GamePage>().EndGame(state);
    }


    IEnumerator endWin()
    {
        Destroy(gameCreate);
        originalCamera.SetActive(true);
        SetOriginalCanvasActive();
        GeneralScript gg = GeneralScript.instance;
        gg.CompleteGame(noteGame);
        // The only difference from endLost, which passes false here.
        gg.LiberarAvanco(true);
        inGame = false;
        StartCoroutine(StopMusic());
        yield break;
    }


    IEnumerator endLost()
    {
        // Same steps as endWin except that LiberarAvanco gets false; canvas and camera are
        // restored in the same frame, whatever their order.
        Destroy(gameCreate);
        SetOriginalCanvasActive();
        originalCamera.SetActive(true);
        GeneralScript gg = GeneralScript.instance;
        gg.CompleteGame(noteGame);
        gg.LiberarAvanco(false);
        inGame = false;
        StartCoroutine(StopMusic());
        yield break;
    }
}
