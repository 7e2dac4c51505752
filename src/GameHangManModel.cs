/*
 * Runs one hangman round per Question: it shows the question's downloaded image, builds one hidden
 * answer slot per letter on the right and a shuffled pool of letter buttons in allignQuest, and
 * moves on once every slot is filled. GameHangManLetter buttons call ChooseLetter, which fills the
 * first matching empty GameHangManRight; CheckIfWin then starts WinAnime, which calls Won to
 * advance actualQuestion and rebuild the board through SetQuestion. actualQuestion is shared with
 * WaitForSprite, which uses it to drop an image that arrives after the question has changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameHangManModel : MonoBehaviour
{
    public List<Question> questoes;
    public Color cameraColor;
    /// <summary>
    /// Answer slots of the current question in answer order, without separators; SetQuestionCor
    /// clears and rebuilds it.
    /// </summary>
    List<GameHangManRight> listRight = new List<GameHangManRight>();
    int actualQuestion;
    public Transform allignRight;
    public Transform allignQuest;
    public GameObject modelRight;
    public GameObject modelLetter;

    void Awake()
    {
        GameObject.Find("CameraHangMan").GetComponent<Camera>().backgroundColor = cameraColor;
        List<GamesResourcesFinder.ArchiveDownload> listDownload = new List<GamesResourcesFinder.ArchiveDownload>();
        foreach(Question r in questoes) //Create a list of object to start the images download
        {
            GamesResourcesFinder.ArchiveDownload archive = new GamesResourcesFinder.ArchiveDownload();
            archive.resource = r.imgShow;
            archive.isImg = true;
            listDownload.Add(archive);
        }
        // Downloads for every question are queued up front; WaitForSprite later polls the finder
        // for each image.
        GetComponent<GamesResourcesFinder>().AddObjNDownload(listDownload);
        SetQuestion();
        GameControl.instance.StartedGame();
    }

    public void SetQuestion()
    {
        StartCoroutine(SetQuestionCor());
    }
    public void CreateSeparator(int siblingIndex)
    {
        GameObject obj = new GameObject();
        obj.transform.SetParent(allignQuest, false);
        RectTransform rt = obj.AddComponent<RectTransform>();
        rt.sizeDelta = new Vector2(75,75);
        obj.transform.SetSiblingIndex(siblingIndex);
    }
    IEnumerator SetQuestionCor()
    {
        int positionToSleep = 0;
        // Runs alongside the rebuild, so the image can appear while the letters are still being
        // created.
        StartCoroutine(WaitForSprite());
        //Destroi todas as letras para começar a montar a pergunta
        while(allignRight.childCount > 0)
        {
            // Destroy takes effect only at the end of the frame, so childCount does not fall until
            // this coroutine yields; the yield every 10 calls lets the removals happen so the loop
            // can end.
            Destroy(allignRight.GetChild(0).gameObject);
            positionToSleep++;
            if(positionToSleep >= 10)
            {
                yield return new WaitForEndOfFrame();
                positionToSleep = 0;
            }
                
        }
        while(allignQuest.childCount > 0)
        {
            Destroy(allignQuest.GetChild(0).gameObject);
            positionToSleep++;
            if(positionToSleep >= 10)
            {
                yield return new WaitForEndOfFrame();
                positionToSleep = 0;
            }
        }
        //Limpa a lista de letras
        listRight.Clear();

        // A null or empty subtitle leaves the previous text in SubtitleText.
        if(questoes[actualQuestion].subtitle != null && questoes[actualQuestion].subtitle != "")
        {
            GameObject.Find("SubtitleText").GetComponent<Text>().text = questoes[actualQuestion].subtitle;
        }

        //Pega a resposta e adiciona em um array de char, pra montar
        List<char> charList = new List<char>();
        charList.AddRange(questoes[actualQuestion].wordCorrect.ToCharArray());
        
        //Cria um array de informações pra pegar as informações das letras que vão aparecer na resposta pra randomizar dps
        List<Transform> objsRight  = new List<Transform>();

        //Cria a lista de letras extras
        List<char> alphaMelvalio = new List<char>();
        alphaMelvalio.Add('a');alphaMelvalio.Add('b');alphaMelvalio.Add('c');alphaMelvalio.Add('d');alphaMelvalio.Add('e');alphaMelvalio.Add('f');alphaMelvalio.Add('g');alphaMelvalio.Add('h');
        alphaMelvalio.Add('i');alphaMelvalio.Add('j');alphaMelvalio.Add('k');alphaMelvalio.Add('i');alphaMelvalio.Add('l');alphaMelvalio.Add('m');alphaMelvalio.Add('n');alphaMelvalio.Add('o');
        alphaMelvalio.Add('p');alphaMelvalio.Add('q');alphaMelvalio.Add('r');alphaMelvalio.Add('s');alphaMelvalio.Add('t');alphaMelvalio.Add('u');alphaMelvalio.Add('v');alphaMelvalio.Add('w');
        alphaMelvalio.Add('x');alphaMelvalio.Add('y');alphaMelvalio.Add('z');




        //cria todas as letras à direita do desenho, e adiciona ao array, e cria as letras na esquerda
        foreach (char c in charList)
        {
            // Separators such as a space get an empty 75×75 spacer on the right and no letter
            // button, so they never need to be guessed.
            if(char.IsSeparator(c))
            {
                GameObject go = new GameObject();
                go.transform.SetParent(allignRight, false);
                RectTransform rt = go.AddComponent<RectTransform>();
                rt.sizeDelta = new Vector2(75,75);
            }else
            {
                //right
                listRight.Add(Instantiate(modelRight,allignRight).GetComponent<GameHangManRight>());
                listRight[listRight.Count-1].SetStart(c);

                //letras
                GameObject go = Instantiate(modelLetter,allignQuest);
                go.GetComponent<GameHangManLetter>().SetLetter(c);
                objsRight.Add(go.transform);
            }
            positionToSleep++;
            if(positionToSleep >= 10)
            {
                yield return new WaitForEndOfFrame();
                positionToSleep = 0;
            }
        }
        // Target number of buttons in allignQuest: 24 by default, 12 for Poucas, 20 for Media and
        // 28 for Preencher. Random extras fill the gap, so "CAT" under Media gets 3 answer buttons
        // plus 17 extras; an answer longer than the target gets no extras.
        int maxCount = 24;
        switch (questoes[actualQuestion].letrasSobressalentes)
        {
            case Question.myEnum.Poucas:
                maxCount = 12;break;
            case Question.myEnum.Media:
                maxCount = 20;break;
            case Question.myEnum.Preencher:
                maxCount = 28;break;
            default:break;
        }
        //cria extra aleatorias pra completar
        while(allignQuest.childCount<maxCount)
        {
            Instantiate(modelLetter, allignQuest).GetComponent<GameHangManLetter>().SetLetter(alphaMelvalio[Random.Range(0,alphaMelvalio.Count)]);
        }

        //randomiza as letras da direita
        foreach(Transform t in objsRight)
        {
            // Random.Range(0,20) puts each answer button at a position from 0 to 19, mixing it
            // among the extras.
            t.SetSiblingIndex(Random.Range(0,20));
        }
    }
    IEnumerator WaitForSprite()
    {
        int thisIndex = actualQuestion;
        GamesResourcesFinder finder = GetComponent<GamesResourcesFinder>();
        Sprite thisSpr = null;
        while(thisSpr == null)
        {
            if(actualQuestion != thisIndex) //If its different, we have already changed the question, break this coroutine
            {
                yield break;
            }
            // AskForImage is polled once per frame until it returns a sprite.
            thisSpr = finder.AskForImage(questoes[actualQuestion].imgShow);
            yield return new WaitForEndOfFrame();
        }
        // Checked again after the last wait, because the question may have changed during it.
        if(actualQuestion != thisIndex)
        {
            yield break;
        }
        GameObject.Find("ImgShow").GetComponent<Image>().sprite = thisSpr;
    }
    public bool ChooseLetter(char charToComplete)
    {
        // The loop returns on the first match and CheckChar skips slots that are already right, so
        // one button fills exactly one slot.
        foreach(GameHangManRight gmhmr in listRight)
        {
            if(gmhmr.CheckChar(charToComplete))
            {
                CheckIfWin();
                
                return true;
            }
        }
        return false;
    }
    public void CheckIfWin()
    {
        // won starts true and is cleared by any slot that is still unfilled.
        bool won = true;
        foreach(GameHangManRight gmhmr in listRight)
        {
            if(!gmhmr.isRight)
            {
                won = false;
            }
        }
        if(won)
        {
            StartCoroutine(WinAnime());
        }
    }
    public void Won()
    {
        // Past the last question the game ends through GameControl instead of building another
        // board.
        actualQuestion++;
        if(actualQuestion == questoes.Count)
        {
            GameControl.instance.FinishGame(false);
            return;
        }
        SetQuestion();
    }

    IEnumerator WinAnime()
    {
        List<string> compliments = new List<string>();
        compliments.Add("You rock!");compliments.Add("You nailed it");compliments.Add("You did great");
        compliments.Add("That was awesome");compliments.Add(";)");compliments.Add("Just Perfect");compliments.Add("You're the best");
        compliments.Add("Marvelous");compliments.Add("You're a Pro!");compliments.Add("Genius");compliments.Add("Could it BE more perfect?");
        
        GameObject.Find("TxtInfo").GetComponent<Text>().text = compliments[Random.Range(0,compliments.Count)];
        GameObject.Find("Canvas - HangMan").GetComponent<Animator>().SetTrigger("won");
        // WaitForSecondsRealtime ignores Time.timeScale, so the one-second pause runs even when
        // time is scaled.
        yield return new WaitForEndOfFrame();
        yield return new WaitForSecondsRealtime(1);
        Won();
    }

    /// <summary>
    /// Data for one round: the image key sent to the resource finder, the answer text, an optional
    /// subtitle and how many buttons the pool is filled to.
    /// </summary>
    [System.Serializable]
    public class Question
    {
        public string imgShow;
        public string wordCorrect;
        public string subtitle;
        public myEnum letrasSobressalentes = myEnum.Preencher;
        public enum myEnum
        {
            Poucas, Media, Preencher
        }
    }
}
