/*
 * Builds and runs a picture-to-word memory game. After GamesResourcesFinder reports ready,
 * FakeStart sets the singleton, fills the index pools and lays out two cards per entry of memories
 * in random order. StartTimer then enables play after 11.5 seconds. CompareButtons collects up to
 * two clicked cards, and the CorrectAnswer or WrongAnswer coroutine resolves the pair after 0.75
 * seconds by removing or unflipping both. The game is won when every entry has been matched and
 * lost when GameOver is called, as TimerBehaviour does when its countdown ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class MemoryManager : MonoBehaviour
{
    public static MemoryManager instance;
    public GameObject memoryPrefab;
    public Transform memoryOrg;
    /// <summary>
    /// Holds the open cards of the current turn, at most two, and is cleared when a pair resolves.
    /// </summary>
    List<MemoryButtonBehaviour> clickedButtons = new List<MemoryButtonBehaviour>();
    /// <summary>
    /// Pools of memory indices not yet placed, one for image cards and one for answer cards, drawn
    /// without replacement.
    /// </summary>
    List<int> possibleImgId = new List<int>();
    List<int> possibleStrId = new List<int>();
    public int correctAnswers = 0;
    public Animator finishAnim;
    public bool canPlay;

    [SerializeField]
    public List<MemoryClass> memories;
    [System.Serializable]
    public class MemoryClass
    {
        public Sprite image; 
        public string imgCaller;
        public string answer = "";
        public string textInsImg = "";
    }

    bool finishedGame;
    bool ended;

    GamesResourcesFinder resourcesFinder;
    private void Start()
    {
        StartCoroutine(FakeStart());
    }
    IEnumerator FakeStart()
    {
        // Waits one physics step before reading GamesResourcesFinder.instance, then polls every
        // frame until the game is ready.
        yield return new WaitForFixedUpdate();

        resourcesFinder = GamesResourcesFinder.instance;
        while (!resourcesFinder.gameReady) { yield return new WaitForEndOfFrame(); }

        instance = this;
        // The pools must be filled before SetupMemory draws from them; for 3 entries both pools
        // hold 0, 1 and 2.
        for (int i = 0; i < memories.Count; i++)
        {
            possibleImgId.Add(i);
            possibleStrId.Add(i);
        }
        ended = false;
        finishedGame = false;
        SetupMemory();
        StartCoroutine(StartTimer());

        GameControl gameControl = GameControl.instance;
        gameControl.ended = false;
        gameControl.finishedGame = false;
        gameControl.failedGame = false;
    }

    public void SetupMemory()
    {
        for (int i = 0; i < memories.Count; i++)
        {
            // Each pass places one image card and one answer card. The two draws are independent,
            // so the two kinds of card are shuffled separately. For 3 entries the grid gets 6
            // cards, and each index appears exactly twice.
            int id = Random.Range(0, possibleImgId.Count);
            Sprite s = null;
            // Without an imgCaller, s stays null and the card is text-only, showing textInsImg.
            if(memories[possibleImgId[id]].imgCaller != null && memories[possibleImgId[id]].imgCaller != "")
            {
                s = resourcesFinder.AskForImage(memories[possibleImgId[id]].imgCaller);
            }

            var spw = Instantiate(memoryPrefab, memoryOrg, false);

            spw.GetComponent<MemoryButtonBehaviour>().SetupButton(possibleImgId[id],
                                                                  (s != null ? s : null),
                                                                  memories[possibleImgId[id]].textInsImg);
            spw.name = memories[possibleImgId[id]].answer + " Image ";
            possibleImgId.RemoveAt(id);

            int idS = Random.Range(0, possibleStrId.Count);
            GameObject spwS;
            spwS = Instantiate(memoryPrefab, memoryOrg, false);
            spwS.GetComponent<MemoryButtonBehaviour>().SetupButton(possibleStrId[idS], null, memories[possibleStrId[idS]].answer);
            spwS.name = memories[possibleStrId[idS]].answer;
            possibleStrId.RemoveAt(idS);
        }
    }

    public void CompareButtons(MemoryButtonBehaviour mem)
    {
        if (canPlay)
        {
            // The first card of a turn is stored and waits for a second one.
            if (clickedButtons.Count < 1)
            {
                clickedButtons.Add(mem);
            }
            else if (clickedButtons.Count == 1)
            {
                clickedButtons.Add(mem);
                // Matching ids mean both cards belong to one entry. Clicking the same card twice
                // gives equal ids but a single GameObject, so it counts as wrong.
                if (clickedButtons[0].id == clickedButtons[1].id && clickedButtons[0].gameObject != clickedButtons[1].gameObject)
                {
                    StartCoroutine(CorrectAnswer());
                }
                else
                {
                    StartCoroutine(WrongAnswer());
                }
            }
            else
            {
                // While a pair waits out the 0.75 s, a third clicked card is asked to unflip.
                mem.DoFlip();
            }
        }
    }

    IEnumerator StartTimer()
    {
        yield return new WaitForSecondsRealtime(11.5f);
        canPlay = true;
    }

    IEnumerator CorrectAnswer()
    {
        yield return new WaitForSecondsRealtime(0.75f);
        DisableButtons();
        correctAnswers++;

        // correctAnswers counts pairs, so a win needs one match per entry in memories.
        if (correctAnswers == memories.Count)
        {
            WinGame();
        }

    }
    IEnumerator WrongAnswer()
    {
        yield return new WaitForSecondsRealtime(0.75f);
        // Both cards are unflipped and the turn is cleared for the next pair.
        clickedButtons[0].DoFlip();
        clickedButtons[1].DoFlip();
        clickedButtons.Clear();
    }

    public void DisableButtons()
    {
        clickedButtons[0].DoDeactivate();
        clickedButtons[1].DoDeactivate();
        clickedButtons.Clear();
    }

    public void WinGame()
    {
        finishAnim.SetTrigger("Success");
        GameControl.instance.finishedGame = true;
    }

    public void GameOver()
    {
        // Stops further clicks from reaching CompareButtons.
        canPlay = false;
        finishAnim.SetTrigger("GameOver");
        GameControl.instance.failedGame = true;
    }
}
