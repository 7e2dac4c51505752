using Assets.Scripts;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Net.Http;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System.Text;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using UnityEngine.Video;


public class ChConversations_Controller : MonoBehaviour
{
    /// <summary>
    /// Response envelope parsed with JsonUtility. Field names must match the JSON keys, and the
    /// lines are kept only when status is 200.
    /// </summary>
    [Serializable]
    public class ConversationResponse
    {
        public int status;
        public string error;
        public ConversationModel[] response;
    }

    [Serializable]
    public class ConversationModel
    {
        public int idcharactersConversation;
        public int seconds;
        public float speed;
        public string description;

        public int idcharacters_1;
        public string character_1;

        public int idcharacters_2;
        public string character_2;

        public int idcharactersBackground;
        public string background;
        public string backgroundExt;

        public int idcharactersFonts;
        public string font;
        public int fontSize;
        public string fontColor;

        public int idcharactersPhrases;
        public int charactertalking;

        public int idcharactersBaloons;
        public string baloon;
        public string baloonExt;
        public string phrase;

        public int idcharactersFeelings_1;
        public string characterFeeling_1;

        public int idcharactersFeelings_2;
        public string characterFeeling_2;

        public bool sintetizevoice;
        public int idcharactersVoices;
        public string voicebane;
        public string voice;

        public int idcharactersTransitions;
        public string transition;
        public string transitionExt;

        public int ordem;
    }

    /// <summary>
    /// The feelings list decides which sprite variants MontarResources downloads for both
    /// characters.
    /// </summary>
    [Serializable]
    public class FeelingsResponse
    {
        public int status;
        public string error;
        public List<FeelingsModel> response;
    }

    [Serializable]
    public class FeelingsModel
    {
        public int idcharactersFeelings;
        public string description;
    }

    [Serializable]
    public class Phrases
    {
        public int status;
        public PhrasesResponse[] response;
    }

    [Serializable]
    public class PhrasesResponse
    {
        public string phrase;
        public string firstCharacterFeeling;
        public string secondCharacterFeeling;
        public int characterTalking;
    }

    /// <summary>
    /// Maps a caller key such as "fundo" or "Ts-4" to a local video path; getVideoByCaller searches
    /// it.
    /// </summary>
    public class VideoCv
    {
        public string nameCaller;
        public string path;
    }
    /// <summary>
    /// Maps a caller key such as "Ch-3_5" to a downloaded sprite; getSpriteByCaller searches it.
    /// </summary>
    [Serializable]
    public class ImagesCaller
    {
        public string caller;
        public Sprite sprite;
    }


    int idCharactersConversation;
    string route;
    public static ChConversations_Controller instance;
    public List<VideoCv> videos;
    public List<ImagesCaller> images;
    
    private Text txtMensagens;
    public ConversationModel[] ListaConversacao;
    /// <summary>
    /// Index of the line being shown; ShowPhraseActual increments it after each line.
    /// </summary>
    private int FraseAtual;
    public List<FeelingsModel> ListaFeelings;

    public AudioSource source;

    string AudioExt = ".mp3";
    string CharacterExt = ".png";
    WriteFile writeFile;

    VideoPlayer playerFundo;
    public Image playerChar1;
    public Image playerChar2;
    Image imgBalao;
    Animator thisAnime;
    public Transform trClique;
    /// <summary>
    /// Entry point. It resets the video list here, while the image list is reset in
    /// MontarResources.
    /// </summary>
    public void SetInformations(int idcharactersConversation)
    {
        instance = this;
        videos = new List<VideoCv>();
        writeFile= new WriteFile();
        idCharactersConversation = idcharactersConversation;        
        StartCoroutine(GetInfoCor());
    }
    /// <summary>
    /// Runs the three loading steps one after another, because MontarResources reads both
    /// ListaConversacao and ListaFeelings.
    /// </summary>
    IEnumerator GetInfoCor()
    {
        
        ApiClass apiClass = ApiClass.instance;         
        route = apiClass.route;
        thisAnime = GetComponent<Animator>();      
        yield return StartCoroutine(GetConversationDetails());
        yield return StartCoroutine(GetAllFeelings());
        yield return StartCoroutine(MontarResources());        
        ShowInfo();
    }

    /// <summary>
    /// Downloads one image from the characters folder on the host in ReadingFile.iploc and makes a
    /// sprite from the full texture, pivot at the bottom-left corner.
    /// </summary>
    IEnumerator AddImage(string caller, string path)
    {
        ImagesCaller img = new ImagesCaller();
        img.caller = caller;

        string url = "http://" + ReadingFile.iploc + "/ixnenoGamesResources/characters/" + path;

        using (WWW www = new WWW(url))
        {
            yield return www;
            img.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0f, 0f));
        }
        images.Add(img);
    }

    private VideoCv MontarVideo(string NomeArquivo, string Caminho)
    {
        VideoCv video = new VideoCv();
        video.nameCaller = NomeArquivo;
        video.path = Caminho;
        return video;
    }
    IEnumerator MontarResources()
    {

        ApiClass apiClass = ApiClass.instance;
        //Carrega Imagens
        images = new List<ImagesCaller>();
        //Caller_ID de todos os callers
        string caller = "fundo";
        string ext = ListaConversacao[0].backgroundExt;
        videos.Add(MontarVideo(caller, Application.persistentDataPath + "/" + caller + ext));
        // Two downloads per feeling, one after the other. With idcharacters_1 = 3 and feeling 5,
        // the key is "Ch-3_5" and the file is "3_5.png", the same key ShowPhraseActual builds
        // later.
        for (int i = 0; i < ListaFeelings.Count; i++)
        {
            string file_01 = "Ch-" + ListaConversacao[0].idcharacters_1 + "_" + ListaFeelings[i].idcharactersFeelings;
            string character_01 = file_01.Replace("Ch-", "") + CharacterExt;
            yield return StartCoroutine(AddImage(file_01, character_01));

            string file_02 = "Ch-" + ListaConversacao[0].idcharacters_2 + "_" + ListaFeelings[i].idcharactersFeelings;
            string character_02 = file_02.Replace("Ch-", "") + CharacterExt;
            yield return StartCoroutine(AddImage(file_02, character_02));
        }

        // Registers "Ts-<id>" for every line, including id 0. Only ids above 0 are ever looked up,
        // and getVideoByCaller returns the first match for repeated ids.
        for (int i = 0; i < ListaConversacao.Length; i++)
        {
            string ext_04 = ListaConversacao[i].transitionExt;
            string caller_04 = "Ts-" + ListaConversacao[i].idcharactersTransitions;
            videos.Add(MontarVideo(caller_04, Application.persistentDataPath + "/videoFile" + caller_04 + ext_04));
        }
    }
    
    void ShowInfo()
    {
        playerFundo = transform.Find("FundoVideo").GetComponent<VideoPlayer>();
        playerFundo.url = getVideoByCaller("fundo");        
        playerFundo.Play();

        transform.Find("Fundo").gameObject.SetActive(false);
        
        txtMensagens = transform.Find("Balao").transform.Find("Mensagem").GetComponent<UnityEngine.UI.Text>();
        imgBalao = transform.Find("Balao").GetComponent<Image>();
        FraseAtual = 0;
        var AnimeIntro = transform.childCount;
        Destroy(transform.GetChild(AnimeIntro - 1).gameObject);
        ProximaFrase();
    }
    
    void ProximaFrase()// Trocar o texto na caixa de diálogo
    {       
            StartCoroutine(ShowPhraseActual());
    }
    
    /// <summary>
    /// Shows one line, waits for a fresh click, then chains to the next line by starting a new
    /// coroutine, or ends the dialogue.
    /// </summary>
    IEnumerator ShowPhraseActual()
    {
        txtMensagens.text = "";
        //Validando se tem transição
        if (ListaConversacao[FraseAtual].idcharactersTransitions > 0)
        {
            thisAnime.SetBool("show", false);
            playerFundo.url = getVideoByCaller("Ts-" + ListaConversacao[FraseAtual].idcharactersTransitions);
            playerFundo.Play();            
            yield return new WaitForSecondsRealtime(ListaConversacao[FraseAtual].seconds);
        }
        else
        {
            thisAnime.SetBool("show", true);
            if (FraseAtual > 0)
            {
                // Switches back to the background video only when the previous line was a
                // transition.
                if (ListaConversacao[FraseAtual-1].idcharactersTransitions > 0)
                {
                    playerFundo.url = getVideoByCaller("fundo");
                    playerFundo.Play();
                }
            }
            
            Color cor = strToColor(ListaConversacao[FraseAtual].fontColor);
            // Alpha is forced to 1, so even the transparent fallback from strToColor shows as
            // opaque black.
            cor.a = 1;
            txtMensagens.color = cor;
            FontManager fontManager = new FontManager();
            
            txtMensagens.font = fontManager.GetFontFromOS(ListaConversacao[FraseAtual].font,ListaConversacao[FraseAtual].fontSize);
            // Both extensions load from persistentDataPath + "/FileImage_Bl-<id><ext>"; any other
            // extension keeps the previous balloon sprite.
            if (ListaConversacao[FraseAtual].baloonExt == ".png") {
                string caminho = Application.persistentDataPath + "/FileImage_Bl-" + ListaConversacao[FraseAtual].idcharactersBaloons + ListaConversacao[FraseAtual].baloonExt;
                Texture2D jpgTex = ReadingFile.LoadPNG(caminho);
                imgBalao.sprite = Sprite.Create(jpgTex, new Rect(0, 0, jpgTex.width, jpgTex.height), new Vector2(0, 0));
            }
            else if (ListaConversacao[FraseAtual].baloonExt == ".svg") {
                string caminho = Application.persistentDataPath + "/FileImage_Bl-" + ListaConversacao[FraseAtual].idcharactersBaloons + ListaConversacao[FraseAtual].baloonExt;
                Texture2D jpgTex = ReadingFile.LoadPNG(caminho);
                imgBalao.sprite = Sprite.Create(jpgTex, new Rect(0, 0, jpgTex.width, jpgTex.height), new Vector2(0, 0));
            }
            VerificaLadoBalao();
            imgBalao.color = Color.white;

            // A sprite changes on the first line, or when this line's feeling differs from the
            // previous line's. After a transition, the comparison is with the transition line's
            // feeling id.
            if ((FraseAtual == 0 && ListaConversacao[FraseAtual].idcharactersTransitions == 0) || (FraseAtual > 0 && ListaConversacao[FraseAtual].idcharactersTransitions == 0 && ListaConversacao[FraseAtual - 1].idcharactersFeelings_1 != ListaConversacao[FraseAtual].idcharactersFeelings_1))
            {
                playerChar1.sprite = getSpriteByCaller("Ch-" + ListaConversacao[FraseAtual].idcharacters_1 + "_" + ListaConversacao[FraseAtual].idcharactersFeelings_1);
            }
            if ((FraseAtual == 0 && ListaConversacao[FraseAtual].idcharactersTransitions == 0) || (FraseAtual > 0 && ListaConversacao[FraseAtual].idcharactersTransitions == 0 && ListaConversacao[FraseAtual - 1].idcharactersFeelings_2 != ListaConversacao[FraseAtual].idcharactersFeelings_2))
            {
                playerChar2.sprite = getSpriteByCaller("Ch-" + ListaConversacao[FraseAtual].idcharacters_2 + "_" + ListaConversacao[FraseAtual].idcharactersFeelings_2);
            }
            // The audio file is named by line index, for example "FileAudio_2.mp3", not by phrase
            // id, and it starts alongside the typing.
            StartCoroutine(ReproduzirAudio("FileAudio_" + FraseAtual + AudioExt));
            // Remove(i) keeps the first i characters, so "Hi!" shows "", "H", "Hi" at speed/3
            // seconds each, and the full text is set after the loop.
            for (int i = 0; i < ListaConversacao[FraseAtual].phrase.Length; i++)
            {
                string phrase = ListaConversacao[FraseAtual].phrase;
                phrase = phrase.Remove(i);
                txtMensagens.text = phrase;
                yield return new WaitForSecondsRealtime(ListaConversacao[FraseAtual].speed/3);
            }

            txtMensagens.text = ListaConversacao[FraseAtual].phrase;
            
        }
        FraseAtual++;  

        // First waits for release and then for a new press, so a button still held from the
        // previous click does not skip this line.
        while (Input.GetMouseButton(0))
        {
            yield return new WaitForEndOfFrame();
        }
        while (!Input.GetMouseButton(0))
        {
            yield return new WaitForEndOfFrame();
        }

        if (FraseAtual < ListaConversacao.Length)
        {
            ProximaFrase();
        }
        else
        {
            StartCoroutine(FimDialogo());
        }
    }

    void VerificaLadoBalao() {
        // The speaker 1 balloon is mirrored on x. "Mensagem" is a child of "Balao", so its own -1
        // scale cancels the parent's flip and the text reads normally, right-aligned.
        if (ListaConversacao[FraseAtual].charactertalking == 1) {
            imgBalao.transform.localScale = new Vector3(-1, 1, 1);
            txtMensagens.transform.localScale = new Vector3(-1, 1, 1);
            trClique.transform.localScale = new Vector3(-1, 1, 1);
            txtMensagens.alignment = TextAnchor.UpperRight;
        } else {
            imgBalao.transform.localScale = new Vector3(1, 1, 1);
            txtMensagens.transform.localScale = new Vector3(1, 1, 1);
            trClique.transform.localScale = new Vector3(1, 1, 1);
            txtMensagens.alignment = TextAnchor.UpperLeft;
        }
    }

    /// <summary>
    /// Waits for writeFile to load the clip, then plays writeFile.audioLoaded.
    /// </summary>
    IEnumerator ReproduzirAudio(string NomeArquivo)
    {
        yield return StartCoroutine(writeFile.loadAudio(NomeArquivo));
        source.clip = writeFile.audioLoaded;
        source.Play();
    }
    /// <summary>
    /// Returns the first sprite whose key matches, or null when none does.
    /// </summary>
    Sprite getSpriteByCaller(string caller)
    {
        foreach (var img in images)
        {
            if (img.caller == caller)
            {
                Debug.Log("Sprite Reacher");
                return img.sprite;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns an empty string when no video has that key.
    /// </summary>
    string getVideoByCaller(string nameCaller)
    {
        foreach (var video in videos)
        {
            if (video.nameCaller == nameCaller)
            {
                return video.path;
            }
        }
        return "";
    }

    /// <summary>
    /// GET with the stored token as a URL-escaped header. On a network or HTTP error, or a status
    /// other than 200, ListaConversacao is left as it was.
    /// </summary>
    IEnumerator GetConversationDetails()
    {
        string url = route + "/api/characters/getCharConvDetails/" +idCharactersConversation;
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", System.Uri.EscapeUriString(PlayerPrefs.GetString("token")));
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError("Erro de Conexão");
                yield break;
            }
            string response = www.downloadHandler.text;
            ConversationResponse ListaConversacaoJson = JsonUtility.FromJson<ConversationResponse>(response);
            Debug.Log(response);
            if (ListaConversacaoJson.status == 200)
            {
                ListaConversacao = ListaConversacaoJson.response;
                yield break;
            }
        }
    }


    /// <summary>
    /// Same request pattern as GetConversationDetails; ListaFeelings is replaced only on status
    /// 200.
    /// </summary>
    IEnumerator GetAllFeelings()
    {
        string url = route + "/api/characters/getAllFeelings";
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", System.Uri.EscapeUriString(PlayerPrefs.GetString("token")));
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError("Erro de Conexão");
                yield break;
            }
            FeelingsResponse listaFeelings = JsonUtility.FromJson<FeelingsResponse>(www.downloadHandler.text);
            if (listaFeelings.status == 200)
            {
                ListaFeelings = listaFeelings.response;
                yield break;
            }
        }
    }

    /// <summary>
    /// Unlike AnimeControl.checkEnd, advancing is released only after the one-second wait. The
    /// anchored position is then saved and restored across disabling the Animator.
    /// </summary>
    IEnumerator FimDialogo()
    {
        playerFundo.Stop();
        thisAnime.enabled = true;
        thisAnime.SetTrigger("end");
        yield return new WaitForSecondsRealtime(1f);
        GeneralScript.instance.LiberarAvanco(true);

        RectTransform rectVideo  = this.thisAnime.gameObject.GetComponent<RectTransform>();
        Vector2 rect = rectVideo.anchoredPosition;
        thisAnime.enabled = false;
        yield return new WaitForEndOfFrame();
        rectVideo.anchoredPosition = rect;
        yield return new WaitForEndOfFrame();

    }

    /// <summary>
    /// Expects "R,G,B,A" integers from 0 to 255: "255,128,0,255" gives (1, 0.502, 0, 1). Any parse
    /// failure or missing part returns transparent black.
    /// </summary>
    Color strToColor(string TextoCor)
    {
        Debug.Log(TextoCor);
        try
        {
            float R = Convert.ToInt32(TextoCor.Split(',')[0]);
            float G = Convert.ToInt32(TextoCor.Split(',')[1]);
            float B = Convert.ToInt32(TextoCor.Split(',')[2]);
            float A = Convert.ToInt32(TextoCor.Split(',')[3]);
            return new Color(R / 255, G / 255, B / 255, A / 255);
        }
        catch
        {
            return new Color(0, 0, 0, 0);
        }
    }
}
