/*
 * Runs a restaurant dialogue quiz. Each question adds the other speaker's line as a speech bubble
 * and puts its four options on four buttons. A correct pick adds the chosen option as the player's
 * bubble, waits two real-time seconds, then shows the next question. A wrong pick only tints that
 * button. When the question shown is the last one, the buttons are hidden and the game is marked
 * finished four seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Aula5_RestaurantChat_Controller : MonoBehaviour
{

    /// <summary>
    /// ShowQuestion reads ops at indices 0 to 3, so each question needs at least four options.
    /// rightOne is the button index, 0 to 3, that counts as correct.
    /// </summary>
    [System.Serializable]
    public class Question{
        public string textoOther;
        public List<string> ops;
        public int rightOne;
    }
    public List<Question> questions;
    /// <summary>
    /// Filled in Start in the same order as imgsBtn, so index i always refers to the same button.
    /// </summary>
    List<Text> txts;
    public Image imgShowing;
    List<Image> imgsBtn;
    public Color padrao, acerto, erro;
    public Sprite btnSprite;
    /// <summary>
    /// Advanced in AnswerQuestion before RightOne runs, so RightOne reads the answered question at
    /// actualQuestion - 1.
    /// </summary>
    int actualQuestion;
    /// <summary>
    /// Set for the two-second pause after a correct answer, so clicks during that time are ignored.
    /// </summary>
    bool answered;

    public GameObject playertalks, othertalks;
    Transform trAllign;

    

    // Start is called before the first frame update
    void Start()
    {
        // The order of this list fixes which index each button stands for in AnswerQuestion.
        imgsBtn = new List<Image>{
            GameObject.Find("BtnOption").GetComponent<Image>(),
            GameObject.Find("BtnOption 2").GetComponent<Image>(),
            GameObject.Find("BtnOption 3").GetComponent<Image>(),
            GameObject.Find("BtnOption 4").GetComponent<Image>()
        };
        txts = new List<Text>();
        for (int i = 0; i < 4; i++)
        {
            txts.Add(imgsBtn[i].GetComponentInChildren<Text>());
        }
        foreach (var i in imgsBtn)
        {
            i.sprite = btnSprite;
        }
        // All speech bubbles are created as children of this transform.
        trAllign = GameObject.Find("AllignerFalas").transform;
        ShowQuestion();
        GameControl.instance.StartedGame();
    }

    public void ShowQuestion(){
        var q = questions[actualQuestion];
        for (int i = 0; i < 4; i++)
        {
            txts[i].text = q.ops[i];
        }
        foreach (var i in imgsBtn)
        {
            i.color = padrao;
        }
        Instantiate(othertalks, trAllign).GetComponent<Aula5_RestaurantSpeach>().SetInfo(questions[actualQuestion].textoOther);
        // With three questions, showing index 2 starts WaitToFinish at once.
        if (actualQuestion+1 == questions.Count){
            StartCoroutine(WaitToFinish());
        }
    }

    public void AnswerQuestion(int which){
        if (answered) return;
        if (which == questions[actualQuestion].rightOne){
            actualQuestion += 1;
            StartCoroutine(RightOne(which));
            return;
        }
        // A wrong answer does not advance, so the player can try another button.
        imgsBtn[which].color = erro;
    }
    IEnumerator RightOne(int which){
        answered = true;
        imgsBtn[which].color = acerto;
        Instantiate(playertalks, trAllign)
            .GetComponent<Aula5_RestaurantSpeach>()
            .SetInfo(questions[actualQuestion - 1].ops[which]);
        yield return new WaitForSecondsRealtime(2f);
        // With three questions, a correct answer to index 2 makes actualQuestion 3, which equals
        // Count, so the game ends instead of showing another question.
        if (actualQuestion == questions.Count){
            FinishGame();
        }else{
            ShowQuestion();
            // Cleared only after the next question is on screen, so no answer can land on a stale
            // question.
            answered = false;
        }
    }
    IEnumerator WaitToFinish(){
        for (int i = 0; i < imgsBtn.Count; i++)
        {
            imgsBtn[i].gameObject.SetActive(false);
        }
        yield return new WaitForSecondsRealtime(4f);
        FinishGame();
    }
    public void FinishGame()
    {
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }
}
