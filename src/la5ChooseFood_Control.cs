/*
 * Runs a food-picking game. It first registers the images named in strsFood with
 * GamesResourcesFinder and waits until they are ready, then builds spritesFood in the same order.
 * FakeStart spawns one bubble per sprite and shows the first food name. A correct ChooseBubble
 * call advances the question and removes that bubble's record. It spawns a missing bubble when too
 * few remain. After the last question, WinGame plays Success and flags GameControl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class la5ChooseFood_Control : MonoBehaviour
{
    [System.Serializable]
    public class Question{
        public string nameFood;
        /// <summary>
        /// idFood is an index into strsFood and spritesFood.
        /// </summary>
        public int idFood;
    }

    public List<Question> questions;
    int actualQuestion;
    [System.Serializable]
    public class BubbleRecord{
        public GameObject objB;
        /// <summary>
        /// Records which food ids have a bubble on screen, so missing ids can be spawned again.
        /// </summary>
        public int idFood;
    }
    List<Sprite> spritesFood;
    public List<string> strsFood;
    List<BubbleRecord> bubbles = new List<BubbleRecord>();
    public GameObject bubbleModel;
    public static la5ChooseFood_Control instance;

    Animator animeCanvas;
    Text txtFood;
    bool end;
    public Animator finishAnim;
    bool finishedGame, ended;
    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        StartCoroutine(WaitDownloads());
    }
    void FakeStart(){
        StartCoroutine(SpawnBubbles());
        txtFood = GameObject.Find("lblFood").GetComponent<Text>();
        animeCanvas = GetComponent<Animator>();
        ShowQuestion();
        GameControl.instance.StartedGame();
        ended=false;
        finishedGame=false;
        GameControl c = GameObject.Find("GameControl").GetComponent<GameControl>();
        c.ended = false;
        c.finishedGame = false;   
        c.failedGame = false;   
    }
    /// <summary>
    /// Registers downloads, waits one frame, starts them, then polls gameReady at the end of each
    /// frame. Sprites are added in strsFood order, so sprite i matches strsFood[i].
    /// </summary>
    IEnumerator WaitDownloads(){
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        List<GamesResourcesFinder.ArchiveDownload> dlL = new List<GamesResourcesFinder.ArchiveDownload>();
        foreach (var i in strsFood){
            var temp = new GamesResourcesFinder.ArchiveDownload();
            temp.isImg = true;
            temp.resource = i;
            dlL.Add(temp);
        }
        GamesResourcesFinder gameFinder = GamesResourcesFinder.instance;
        gameFinder.AddObjectsOnFirstDownload(dlL);
        yield return wait;
        gameFinder.CallFirstDownload();
        while(!gameFinder.gameReady){
            yield return wait;
        }
        spritesFood = new List<Sprite>();
        foreach (var i in strsFood){
            spritesFood.Add(gameFinder.AskForImage(i));
        }
        // Runs only after spritesFood exists, because spawning bubbles reads it.
        FakeStart();
    }
    void ShowQuestion(){
        // After the last question, end stays true so ChooseBubble rejects any further picks.
        if (actualQuestion == questions.Count){
            EndGame();
            end  = true;
            return;
        }
        txtFood.text = questions[actualQuestion].nameFood;
        animeCanvas.SetTrigger("change");
    }

    void EndGame(){
        WinGame();
    }

    public bool ChooseBubble(int indexChosen){
        // end is tested first, so questions[actualQuestion] is never read past the end of the
        // list.
        if (!end && indexChosen == questions[actualQuestion].idFood){
            actualQuestion++;
            ShowQuestion();
            for (int i = 0; i < bubbles.Count; i++)
            {
                if (bubbles[i].idFood == indexChosen){
                    bubbles.RemoveAt(i);
                    // Setting i to 99 stops the loop after the first match, as long as the list
                    // has fewer than 100 entries.
                    i = 99;
                }
            }
            
            // With six foods the threshold is 4. With three bubbles left, the lowest id that has
            // no bubble is spawned, and at most one is spawned per correct pick.
            if (bubbles.Count < strsFood.Count/1.5f){
                for (int i = 0; i < spritesFood.Count; i++)
                {
                    bool wasFound = true;
                    foreach (var j in bubbles)
                    {
                        if (j.idFood == i){
                            wasFound = false;
                            break;
                        }
                    }
                    if (wasFound){
                        SpawnABubble(i);
                        i = 9999;
                    }
                
                }
            }
            
            return true;
        }

        // Returns false for a wrong id or after the game has ended.
        return false;
    }
    public void Missed(){
        animeCanvas.SetTrigger("wrong");
    }

    IEnumerator SpawnBubbles(){
        // Spawns one bubble per sprite, 0.2 seconds apart.
        WaitForSeconds wait = new WaitForSeconds(0.2f);
        for (int i = 0; i < spritesFood.Count; i++)
        {
            SpawnABubble(i);
            yield return wait;
        }
        
    }
    void SpawnABubble(int i){
        var nB = Instantiate(bubbleModel, transform.parent);
        nB.transform.position = new Vector2(4,0);
        // Uses the second SpriteRenderer in the bubble's children, so the model needs at least
        // two.
        nB.GetComponentsInChildren<SpriteRenderer>()[1].sprite = spritesFood[i];
        // Stores the food id on the bubble's Aula5ChooseFood_Bolha component.
        nB.GetComponent<Aula5ChooseFood_Bolha>().thisIndex = i;
        var nBR = new BubbleRecord();
        nBR.objB = nB;
        nBR.idFood =i;
        bubbles.Add(nBR);
    }

    public void WinGame()
    {
        finishAnim.SetTrigger("Success");
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }
}
