/*
 * Runs a four-button multiple-choice quiz over questions, one question at a time. Start finds the
 * option buttons by name, keeps one of two prompt images and then shows the first question,
 * waiting for the resources finder first when gameResources is set. AnswerQuestion compares a
 * click with rightOne. A miss tints that button; a hit advances actualQuestion and starts
 * RightOne, which two seconds later shows the next question or marks GameControl finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Aula3_ChooseAlt_Control : MonoBehaviour
{
    [System.Serializable]
    public class Question
    {
        public string texto;
        public string enunciadoCaller;
        public Sprite enunciadoImg;
        /// <summary>
        /// Needs at least four entries, since ShowQuestion copies indexes 0 to 3 onto the buttons.
        /// </summary>
        public List<string> ops;
        public int rightOne;
    }

    public List<Question> questions;

    private List<Text> txts;
    public Image imgShowing;
    private List<Image> imgsBtn;

    public Color cameraColor;
    public Color padrao;
    public Color acerto;
    public Color erro;

    public Sprite btnSprite;
    public bool fullscreen;
    public bool hasText;

    private int actualQuestion;
    /// <summary>
    /// True while a correct answer is on display, so clicks are ignored; after the last question it
    /// stays true.
    /// </summary>
    private bool answered;

    public bool gameResources;
    public GamesResourcesFinder resourcesFinder;

    // Start is called before the first frame update
    void Start()
    {
        imgsBtn = new List<Image>
        {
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
        Camera.main.backgroundColor = cameraColor;
        if (fullscreen)
        {
            imgShowing = GameObject.Find("ImgShowing Full").GetComponent<Image>();
            Destroy(GameObject.Find("ImgShowing"));
        }
        else
        {
            imgShowing = GameObject.Find("ImgShowing").GetComponent<Image>();
            Destroy(GameObject.Find("ImgShowing Full"));
        }
        foreach (Image img in imgsBtn)
        {
            img.sprite = btnSprite;
        }
        if (gameResources)
        {
            StartCoroutine(WaitForDownload());
            return;
        }
        ShowQuestion();
    }

    public IEnumerator WaitForDownload()
    {
        while(!resourcesFinder.gameReady)
        {
            yield return new WaitForEndOfFrame();
        }
        ShowQuestion();
    }

    public void ShowQuestion()
    {

        Question actual = questions[actualQuestion];
        for (int i = 0; i < 4; i++)
        {
            txts[i].text = actual.ops[i];
        }
        foreach (Image img in imgsBtn)
        {
            img.color = padrao;
        }
        if (gameResources)
        {
            // With gameResources set, the prompt comes from the finder by enunciadoCaller and
            // enunciadoImg is not used.
            imgShowing.sprite = resourcesFinder.AskForImage(actual.enunciadoCaller);
            return;
        }
        imgShowing.sprite = actual.enunciadoImg;
    }

    IEnumerator RightOne(int which)
    {
        answered = true;
        imgsBtn[which].color = acerto;
        yield return new WaitForSecondsRealtime(2f);
        // actualQuestion was incremented before this coroutine started, so with 3 questions a
        // correct answer on index 2 leaves it at 3 and ends the game here.
        if (actualQuestion >= questions.Count)
        {
            GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
        }
        else
        {
            ShowQuestion();
            answered = false;
        }
    }

    public void AnswerQuestion(int which)
    {
        if (answered)
            return;
        if(which == questions[actualQuestion].rightOne)
        {

            actualQuestion++;
            StartCoroutine(RightOne(which));
        }
        else
        {
            // A miss does not lock input, so the player may try again; the red tint stays until
            // ShowQuestion resets the colors.
            imgsBtn[which].color = erro;
        }
    }
}
