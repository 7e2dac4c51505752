/*
 * Runs a spoken dialogue with a server. Each round records microphone audio into tempAudio.wav and
 * posts it, along with the conversation state, to a recognition endpoint. It then downloads the
 * reply audio and image and plays the reply while animating the face. After that it either records
 * again at once, waits for the user, or ends. fakeStart must run first: it caches the Animators
 * and UI, picks guided conversation or pronunciation-exercise mode, and calls firstRequest, whose
 * half-second recording asks the server for the opening reply. A round flows StartRecording →
 * syncCoroutineForRecord → record → SendAudio → playback, with the shared flags end, clickedrecord
 * and cansendAudio controlling when recording stops and when a new round may begin.
 * CorpoRequisicao carries Vezes, Ordem and Seq from each answer into the next request, and
 * respostaZoe keeps the latest answer for subtitles and timing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// This is the main script for all the Speech Talking part of the Application.
/// </summary>
public class Conversation : MonoBehaviour
{
    // -- UNITY COMPONENTS --
    public AudioSource source;                                      // Responsible for front side audio (Zoe Talk)
    /// <summary>
    /// Last downloaded reply clip; ContadorDeTempo puts it back on the source to replay it, and its
    /// length sets how long the talking animation runs.
    /// </summary>
    public AudioClip clip;                                          // Responsible for front side audio (Zoe Talk)
                                                                    
    public GameObject outObj;                                       // Responsible for hide the panel out

    Animator faceAnime;                                             // Responsible for set speaking animation
    WriteFile writeFile;                                            // Responsible for write file methods.
                                                                    
    /// <summary>
    /// Set true by stopNGoBack to make record's loop exit; record sets it back to false when a new
    /// recording starts.
    /// </summary>
    public bool end;                                                // Responsible for check if the recording is over. 
    /// <summary>
    /// When true, OpenBack leaves the scene directly instead of showing the exit panel.
    /// </summary>
    public bool noInternet;
                                                                    
    Animator microAnime;                                            // Responsible for Microphone Animation

    /// <summary>
    /// Filled from PlayerPrefs in fakeStart; getIntent sends it URL-escaped in the "token" header.
    /// </summary>
    public string token;                                            // Responsible for get the ID token programm

    // -- REQUESTS VARIABLES --

    public int conversationtree;
    /// <summary>
    /// Copied into fixedUltimoIntent after the first successful answer; getIntentLocal returns it
    /// only outside exercise mode.
    /// </summary>
    public int ultimoIntent;
    public int fixedUltimoIntent;
    public int idclasses;
    public int idexercises;
    /// <summary>
    /// Exercise phrases indexed by actualExercise; anything from the first '&lt;' onward is cut off
    /// before the phrase is shown or sent.
    /// </summary>
    public List<string> exercisePhrase;

    /// <summary>
    /// One request body reused across all rounds, so the counters copied from each answer reach the
    /// next send.
    /// </summary>
    public BodyReq CorpoRequisicao = new BodyReq();

    // -- ROUTE --
    private string route = "203.0.113.10:3337";

    /// <summary>
    /// First intent of the conversation tree, loaded by getIntent; it is sent as Mensagem only on
    /// the first non-exercise request.
    /// </summary>
    private string intent = "";                                     // Responsible for get intention
    /// <summary>
    /// Index into exercisePhrase; ProximaFrase advances it, and so does a validated answer in
    /// SendAudio.
    /// </summary>
    private int actualExercise;                                     // Responsible for get actual exercice

    /// <summary>
    /// Cleared after the first answer with status 200, so the intent is sent only once.
    /// </summary>
    private bool firstTime = true;                                  // Responsible for check if is the first time conversation will happen.
    /// <summary>
    /// Gate for new rounds: stopNGoBack clears it, and it is set again after the reply has played,
    /// so StartRecording and StopRecording do nothing in between.
    /// </summary>
    private bool cansendAudio = true;                               // Responsible for cansendaudio

    /// <summary>
    /// Selects which exit path ExitConersation takes.
    /// </summary>
    public bool inAnime;
    /// <summary>
    /// Set from answer.Final, or in exercise mode by ProximaFrase once the index passes the last
    /// phrase.
    /// </summary>
    public bool endConversation;
    private bool inExercise;                                        // Responsible for exercise list

    /// <summary>
    /// True while a recording is in progress; record's loop and ContadorDeTempo both watch it.
    /// </summary>
    private bool clickedrecord;

    /// <summary>
    /// Cached yield instruction, reused for every per-frame wait.
    /// </summary>
    WaitForEndOfFrame waitFrame = new WaitForEndOfFrame();          // Responsible for a empty frame

    public Text exerciseExample;

    public Button BotaoPularEtapa;

    public Answer respostaZoe = new Answer();

    public Image BotaoMicrofone;

    /// <summary>
    /// In exercise mode, true while the next send is the prompt request that carries the phrase
    /// text; the first 200 answer clears it and ProximaFrase sets it again.
    /// </summary>
    private bool exerciseFirst = true;

    /// <summary>
    /// Tick used by ContadorDeTempo to count whole seconds.
    /// </summary>
    WaitForSecondsRealtime waitASecond = new WaitForSecondsRealtime(1);

    /// <summary>
    /// Error text or response body of the last failed send; ResetaErro clears it.
    /// </summary>
    private string Erro = "";

    private string exemploResposta;

    /// <summary>
    /// Same txtError object as exerciseExample, assigned only outside exercise mode.
    /// </summary>
    private GameObject txtExemploResposta;

    /// <summary>
    /// Set by a user-triggered StopRecording and cleared once that round's reply has been handled.
    /// </summary>
    public bool Gravou;

    /// <summary>
    /// Number of automatic replays done by ContadorDeTempo, capped at 2 and reset by StopRecording.
    /// </summary>
    private int VezesRepetiu;

    /// <summary>
    /// Consecutive failed sends: 1 retries at once, 2 shows a reconnect notice, resets the count
    /// and retries.
    /// </summary>
    private int VezesErro = 0;

    /// <summary>
    /// True once SendAudio has set the subtitle for a repeated attempt, so syncCoroutineForRecord
    /// does not overwrite it from respostaZoe.Legenda.
    /// </summary>
    private bool LegendaSetada = false;

    /// <summary>
    /// Maps the mode to its enum number: 3 in exercise mode, 1 otherwise.
    /// </summary>
    int mode()
    {
        return inExercise ? Convert.ToInt32(TipoConversacao.ExercicioPronuncia)
                          : Convert.ToInt32(TipoConversacao.ConversacaoDirigida);
    }

    /// <summary>
    /// Exercise mode has no intent, so it returns 0 there.
    /// </summary>
    int getIntentLocal()
    {
        return inExercise ? 0 : ultimoIntent;
    }

    int getConversationTree()
    {
        return inExercise ? 0 : conversationtree;
    }

    /// <summary>
    /// Takes the route from ApiClass and starts fetching the first intent, then copies the face
    /// sprites from GeneralScript's configuration onto the nested Rosto hierarchy, where Right_Eye
    /// sits under Left_Eye and the cheeks under the eyes.
    /// </summary>
    void Start()
    {
        route = ApiClass.instance.route;
        StartCoroutine(getIntent());

        var facecfg = GeneralScript.instance.faceObjects;

        var eyeleft = transform.Find("Rosto").Find("Left_Eye").GetComponent<Image>();
        eyeleft.sprite = facecfg.eyes;

        var eyeRight = transform.Find("Rosto").Find("Left_Eye").Find("Right_Eye").GetComponent<Image>();
        eyeRight.sprite = facecfg.eyes;

        var cheek = transform.Find("Rosto").Find("Left_Eye").Find("Right_Eye").Find("Bochecha_Right").GetComponent<Image>();
        cheek.sprite = facecfg.cheek;

        var cheekleft = transform.Find("Rosto").Find("Left_Eye").Find("Bochecha").GetComponent<Image>();
        cheekleft.sprite = facecfg.cheek;

        // Mouth features and glasses are optional; when set, their images are made opaque white so
        // the sprite shows untinted and visible.
        if(facecfg.face != null)
        {
            var faceright = transform.Find("Rosto").Find("Mouth").Find("FeatRight").GetComponent<Image>();
            faceright.sprite = facecfg.face;
            faceright.color = new Color(1, 1, 1, 1);

            var faceleft = transform.Find("Rosto").Find("Mouth").Find("FeatLeft").GetComponent<Image>();
            faceleft.sprite = facecfg.face;
            faceleft.color = new Color(1, 1, 1, 1);
        }

        if(facecfg.glasses != null)
        {
            var eyeglass = transform.Find("Eyeglass").GetComponent<Image>();
            eyeglass.sprite = facecfg.glasses;

            eyeglass.color = new Color(1, 1, 1, 1);
        }


    }

    /// <summary>
    /// Must be called before any recording: it sets the mode, caches the Animators, the microphone
    /// image and the subtitle text, wires the skip button, and sends the opening request.
    /// </summary>
    public void fakeStart(bool teacher, bool inAnime = false, bool exercise = false)
    {
        inExercise = exercise;
        token = PlayerPrefs.GetString("token");
        faceAnime = GetComponentInParent<Animator>();
        microAnime = GameObject.Find("Micro").GetComponent<Animator>();
        BotaoMicrofone = GameObject.Find("Micro").GetComponent<Image>();
        if (inExercise)
        {
            // In exercise mode the subtitle starts out showing the current phrase.
            var txtErro = GameObject.Find("txtError");
            exerciseExample = txtErro.GetComponent<Text>();
            exerciseExample.color = Color.black;
            setExerciseExample();
        }
        else
        {
            var txtErro = GameObject.Find("txtError");
            exerciseExample = txtErro.GetComponent<Text>();
            exerciseExample.color = Color.black;
            exerciseExample.text = "";
            // In conversation mode the subtitle stays hidden until a reply asks for one.
            txtExemploResposta = txtErro;
            txtExemploResposta.SetActive(false);
        }
        var Botao = GameObject.Find("btnAvancar");

        BotaoPularEtapa = Botao.GetComponent<Button>();
        // The skip button stays hidden until SendAudio sees Vezes above 4.
        BotaoPularEtapa.gameObject.SetActive(false);

        BotaoPularEtapa.onClick.AddListener(ProximaFrase);

        writeFile = GetComponent<WriteFile>();

        StartCoroutine(firstRequest());

    }

    /// <summary>
    /// Skips to the next step. Example in exercise mode with 3 phrases: actualExercise 2 becomes 3,
    /// 3 &gt; 2 sets endConversation, and the conversation exits instead of sending.
    /// </summary>
    private void ProximaFrase()
    {
        actualExercise++;
        endConversation = inExercise ? (actualExercise > exercisePhrase.Count - 1) : endConversation;
        if(inExercise && endConversation == false)
        {
            QuestionsController.QTotal++;
            exerciseFirst = true;
            setExerciseExample();
        }

        if ((endConversation == false))
        {
            // Clears the attempt count and advances Ordem so the server moves on to the next step.
            CorpoRequisicao.Vezes = 0;
            CorpoRequisicao.Ordem++;
            StartCoroutine(firstRequest());
        }
        else
        {
            ExitConersation();
        }
    }

    /// <summary>
    /// When attempts exceed 4 it shows what the server understood; otherwise it shows the phrase up
    /// to '&lt;'. If that fails, the catch shows the whole phrase.
    /// </summary>
    void setExerciseExample()
    {
        if (actualExercise < exercisePhrase.Count)
        {
            try
            {
                if(CorpoRequisicao.Vezes > 4)
                {
                    exerciseExample.text = "You said: " + respostaZoe.ZoeEntendeu + " - " + respostaZoe.TextoAudio;
                }
                else
                {
                    exerciseExample.text = exercisePhrase[actualExercise].Split('<')[0];
                }
                exerciseExample.gameObject.SetActive(true);
            }
            catch
            {
                exerciseExample.text = exercisePhrase[actualExercise];
            }
        }
    }
    
    /// <summary>
    /// Records for 0.5 s and stops with First set, so Gravou stays false; the short clip asks the
    /// server for its opening or prompt reply.
    /// </summary>
    IEnumerator firstRequest()
    {
        StartRecording();
        yield return new WaitForSecondsRealtime(0.5f);
        StopRecording(true);
    }

    /// <summary>
    /// With 1 it loads SampleScene and unloads FaceConversation; any other value only hides the
    /// exit panel.
    /// </summary>
    public void GoBack(int i)
    {
        if(i == 1)
        {
            SceneManager.LoadSceneAsync("SampleScene");
            SceneManager.UnloadSceneAsync("FaceConversation");
        }
        else
        {
            outObj.SetActive(false);
        }
    }

    public void OpenBack()
    {
        if (noInternet)
        {
            GoBack(1);
        }
        else
        {
            outObj.SetActive(true);
        }
    }

    /// <summary>
    /// Loads tempAudio.wav through writeFile and plays it, then clears source.clip right after
    /// Play.
    /// </summary>
    IEnumerator LoadAudioCor()
    {
        yield return StartCoroutine(writeFile.loadAudio("tempAudio.wav"));
        source.clip = writeFile.audioLoaded;
        source.Play();
        source.clip = null;
    }

    /// <summary>
    /// Ignored while a previous round is still sending or playing.
    /// </summary>
    public void StartRecording()
    {
        Debug.Log("Aqui!!!");
        if (cansendAudio)
        {
            Debug.Log("PODE ENVIAR O AUDIO");
            clickedrecord = true;
            StartCoroutine(syncCoroutineForRecord());
        }
    }

    /// <summary>
    /// Acts only if a recording was started: it clears the subtitle and the replay count, then
    /// stopNGoBack makes record's loop finish.
    /// </summary>
    public void StopRecording(bool First = false)
    {
        if (cansendAudio)
        {
            if (clickedrecord)
            {
                clickedrecord = false;
                ResetaLegenda();
                VezesRepetiu = 0;
                StartCoroutine(stopNGoBack());
                if (!First) {
                    
                    Gravou = true;
                }
            }
        }
    }

    /// <summary>
    /// Holds end true for Tempo seconds (2 by default) so record's loop sees it, and closes the
    /// send gate until playback reopens it.
    /// </summary>
    IEnumerator stopNGoBack(float Tempo = 2)
    {
        end = true;
        cansendAudio = false;
        yield return new WaitForSecondsRealtime(Tempo);
        end = false;
    }

    // This method responsible get audio, send, receive audio and play again
    public IEnumerator syncCoroutineForRecord()
    {
        // Check for no clip 
        if (source.clip == null)
        {
            // Gets audio from record.
            yield return StartCoroutine(record());


            Debug.Log("GRAVOU");
            // Gets Anime and set loading.
            microAnime.SetBool("Loading", true);
            // Waits a frame after setting Loading before the request starts.
            yield return waitFrame;

            // Send audio and gets responses (in one thing)
            yield return StartCoroutine(SendAudio());
            Debug.Log("ENVIOU!");
            // Gets anime and set loading stops
            microAnime.SetBool("Loading", false);

        }

        // If has no internet
        string textoMostrado = exerciseExample.text;
        // While the device is offline it shows a notice every frame, then restores the text that
        // was shown before.
        while (Application.internetReachability == NetworkReachability.NotReachable)
        {
            exerciseExample.text = "No access from internet, seacrching network...";
            yield return waitFrame;
        }

        // puts back what was shown before the notice
        exerciseExample.text = textoMostrado;

        // Zero means the last send did not count as a failure, so the reply can be handled.
        if(VezesErro == 0)
        {
            yield return new WaitForSecondsRealtime(0.3f);
            BotaoMicrofone.gameObject.SetActive(false);
            // If the exercise prompt got a non-200 answer, exerciseFirst is still true and the
            // prompt is requested again with another short firstRequest.
            if (inExercise && exerciseFirst)
            {
                cansendAudio = true;
                StartCoroutine(firstRequest());
            }
            else
            {

                // Legenda 0 clears the subtitle, 1 shows the example answer and 2 shows the
                // reply's spoken text; this is skipped when SendAudio has already set it.
                if (!inExercise && !LegendaSetada)
                {
                    if (respostaZoe.Legenda == 0)
                    {
                        ResetaLegenda();
                    }
                    else if (respostaZoe.Legenda == 1)
                    {
                        //Coloca Exemplo de resposta
                        SetarLegenda(respostaZoe.ExemploResposta);
                    }
                    else if (respostaZoe.Legenda == 2)
                    {
                        //Coloca TextoAudio
                        SetarLegenda(respostaZoe.TextoAudio);
                    }
                }

                source.Play();
                faceAnime.SetBool("Talking", true);

                // Example for a 3.0 s clip with no chained reply: the talking animation runs 2.5
                // s, then a 1 s pause follows; with ProximoZoeTalking 1, it runs the full 3.0 s
                // and there is no pause.
                yield return new WaitForSecondsRealtime(clip.length - (respostaZoe.ProximoZoeTalking == 1 ? 0 : 0.5f));


                faceAnime.SetBool("Talking", false);
                yield return new WaitForSecondsRealtime(respostaZoe.ProximoZoeTalking == 1 ? 0 : 1);


                // The next round only records when source.clip is null, so clearing it here lets
                // recording resume.
                source.clip = null;
                cansendAudio = true;
            }
           

            if (endConversation)
            {
                ExitConersation();
                Gravou = false;
            }
            else
            {
                // A chained reply starts the next round at once without the user; otherwise the
                // microphone is shown and the 7-second wait begins.
                if(respostaZoe.ProximoZoeTalking == 1)
                {
                   StartCoroutine(stopNGoBack());
                   StartCoroutine(syncCoroutineForRecord());
                }
                else
                {
                    BotaoMicrofone.gameObject.SetActive(true);
                    StartCoroutine(ContadorDeTempo(7));
                }


                Gravou = false;
            }
        }
        else if (VezesErro < 2)
        {
            // First failure: the whole round is run again straight away.
            StartCoroutine(stopNGoBack());
            StartCoroutine(syncCoroutineForRecord());
        }
        else
        {
            // Second failure: a reconnect notice is shown, the counter is reset, and the round is
            // retried.
            SetarLegenda("Reconnecting to server...");
            ResetaErro();
            yield return StartCoroutine(syncCoroutineForRecord());
        }
    }

    /// <summary>
    /// Waits up to Tempo seconds for the user to press record. If they don't, it replays the last
    /// reply, up to twice, restarting the wait each time, and after that shows the example answer.
    /// Example with 7: silence for 7 s gives replay 1, 7 s more gives replay 2, and 7 s more shows
    /// the example.
    /// </summary>
    public IEnumerator ContadorDeTempo(int Tempo)
    {
        for (int Seconds = 0; Seconds < Tempo; Seconds++)
        {

            if (clickedrecord)
            {
                break;
            }
            yield return waitASecond;

        }
        if (!clickedrecord)
        {
            if(VezesRepetiu < 2)
            {
                VezesRepetiu++;
                // Playback cleared source.clip, so the stored reply is put back before it is
                // replayed.
                source.clip = clip;
                source.Play();
                faceAnime.SetBool("Talking", true);

                yield return new WaitForSecondsRealtime(clip.length - (respostaZoe.ProximoZoeTalking == 1 ? 0 : 0.5f));

                faceAnime.SetBool("Talking", false);
                yield return new WaitForSecondsRealtime(respostaZoe.ProximoZoeTalking == 1 ? 0 : 1);


                source.clip = null;
                cansendAudio = true;
                StartCoroutine(ContadorDeTempo(7));
            }
            else
            {
                exerciseExample.text = respostaZoe.ExemploResposta;
                exerciseExample.gameObject.SetActive(true);
            }
        }
    }

    private void SetarLegenda(string Texto)

    {
        exerciseExample.text = Texto;
        exerciseExample.gameObject.SetActive(true);
    }

    private void ResetaLegenda()
    {
        exerciseExample.text = "";
        exerciseExample.gameObject.SetActive(false);
    }

    private void ResetaErro()
    {
        VezesErro = 0;
        Erro = "";
    }

    /// <summary>
    /// Posts typed text as Mensagem together with the current recording, with Vezes and Ordem reset
    /// to 0. A 200 answer loads the image and the reply clip into source without playing them; a
    /// failure shows the error text in txtError. Unlike SendAudio, it sends no Seq field.
    /// </summary>
    IEnumerator fakeAudioSend(string texto)
    {
        var path = Application.persistentDataPath + "/tempAudio.wav";
        var form = new WWWForm();

        CorpoRequisicao.Modo = inExercise ? Convert.ToInt32(TipoConversacao.ExercicioPronuncia)
                                          : Convert.ToInt32(TipoConversacao.ConversacaoDirigida);
        CorpoRequisicao.Vezes = 0;
        CorpoRequisicao.Ordem = 0;
        CorpoRequisicao.Matricula = Convert.ToInt32(ReadingFile.idmatricula);
        CorpoRequisicao.IDUnidade = Convert.ToInt32(ReadingFile.idUnit);
        CorpoRequisicao.Arquivo = writeFile.getAudioFile("file://" + path).bytes;
        CorpoRequisicao.Mensagem = texto;

        form.AddField("Modo", CorpoRequisicao.Modo);
        form.AddField("Vezes", CorpoRequisicao.Vezes);
        form.AddField("ChatTimeID", CorpoRequisicao.ChatTimeID);
        form.AddField("Ordem", CorpoRequisicao.Ordem);
        form.AddField("Matricula", CorpoRequisicao.Matricula);
        form.AddField("IDUnidade", CorpoRequisicao.IDUnidade);
        form.AddField("IDAula", CorpoRequisicao.IDAula);
        form.AddField("IDExercicio", CorpoRequisicao.IDExercicio);
        form.AddBinaryData("Arquivo", CorpoRequisicao.Arquivo);
        form.AddField("Mensagem", CorpoRequisicao.Mensagem);


        using (UnityWebRequest www = UnityWebRequest.Post(route + "/api/chattime/recognizeAudio/YOUR_API_KEY", form))
        {
            www.downloadHandler = new DownloadHandlerBuffer();

            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                Debug.Log(www.downloadHandler.text);

                ErrorFind(www.error);

            }
            else
            {
                if (source == null)
                {
                    source = GameObject.Find("Audio Source").GetComponent<AudioSource>();
                }
                var txt = www.downloadHandler.text;
                Answer answer = JsonUtility.FromJson<Answer>(txt);
                Debug.Log(txt);

                // Only a status of 200 in the JSON body counts as a usable reply, even when the
                // HTTP call succeeded.
                if (answer.status == 200)
                {
                    StartCoroutine(SetImage(answer.img));
                    using (WWW wwwclip = new WWW(FormatAudio(answer.url_audio)))
                    {
                        yield return wwwclip;
                        clip = wwwclip.GetAudioClip();
                        clip.name = "Answer";
                        source.clip = clip;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends the current recording and applies the answer: it copies Vezes, Ordem and Seq into
    /// CorpoRequisicao, sets the subtitle and skip button from Vezes, and downloads the reply clip
    /// into source. Failures only raise VezesErro for syncCoroutineForRecord to act on.
    /// </summary>
    IEnumerator SendAudio()
    {


        Debug.Log("Send Audio Called");



        var path = Application.persistentDataPath + "/tempAudio.wav";
        var existPath = false;
        // Polls every frame until tempAudio.wav exists before reading it.
        while (!existPath)
        {
            if (!System.IO.File.Exists(path))
            {
                yield return waitFrame;
            }
            else
            {
               existPath = true;
            }
        }

        var form = new WWWForm();

        CorpoRequisicao.Modo = inExercise ? Convert.ToInt32(TipoConversacao.ExercicioPronuncia)
                                          : Convert.ToInt32(TipoConversacao.ConversacaoDirigida);
        CorpoRequisicao.Arquivo = writeFile.getAudioFile("file://" + path).bytes;

        // Choosing Mensagem: the exercise prompt sends the phrase before '<', the first
        // conversation request sends the tree's intent, and every other send is empty so only the
        // audio is judged.
        if (inExercise)
        {
            if (exerciseFirst)
            {
                var lastPhrase = exercisePhrase[actualExercise];

                try
                {
                    lastPhrase = exercisePhrase[actualExercise].Split('<')[0];
                }
                catch { }

                CorpoRequisicao.Mensagem = lastPhrase;
            }
            else
            {
                CorpoRequisicao.Mensagem = "";
            }
        }
        else
        {
            if (firstTime)
            {
                CorpoRequisicao.Mensagem = intent;
            }
            else
            {
                CorpoRequisicao.Mensagem = "";
            }
        }


        form.AddField("Modo", CorpoRequisicao.Modo);
        form.AddField("Seq", CorpoRequisicao.Seq);
        form.AddField("Vezes", CorpoRequisicao.Vezes);
        form.AddField("ChatTimeID", CorpoRequisicao.ChatTimeID);
        form.AddField("Ordem", CorpoRequisicao.Ordem);
        form.AddField("Matricula", CorpoRequisicao.Matricula);
        form.AddField("IDUnidade", CorpoRequisicao.IDUnidade);
        form.AddField("IDAula", CorpoRequisicao.IDAula);
        form.AddField("IDExercicio", CorpoRequisicao.IDExercicio);
        form.AddBinaryData("Arquivo", CorpoRequisicao.Arquivo);
        form.AddField("Mensagem", CorpoRequisicao.Mensagem);

        

        var url = route + "/api/chattime/recognizeAudio/YOUR_API_KEY";

        using (UnityWebRequest www = UnityWebRequest.Post(url, form))
        {
            // Timeout in seconds; hitting it is treated as a network error and counted in
            // VezesErro.
            www.timeout = 10;
            www.downloadHandler = new DownloadHandlerBuffer();

            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError) //EROR
            {
                Debug.Log(www.error);
                Debug.Log(www.downloadHandler.text);
                VezesErro++;
                Erro = www.error;
            }
            else //SUCESS
            {
                if (source == null)
                {
                    source = GameObject.Find("Audio Source").GetComponent<AudioSource>();
                }
                string txt = www.downloadHandler.text;

                var answer = JsonUtility.FromJson<Answer>(txt);
                // Stored even when the status is not 200, so subtitle and timing logic always
                // reads the latest answer.
                respostaZoe = answer;
                if (answer.status == 200)
                {
                    ResetaErro();
                    CorpoRequisicao.Vezes = answer.Vezes;
                    CorpoRequisicao.Ordem = answer.Ordem;
                    CorpoRequisicao.Seq = answer.Seq;
                    exemploResposta = answer.ExemploResposta;
                    endConversation = answer.Final;
                    exerciseExample.text = exemploResposta;



                    // Vezes thresholds: above 4 shows the skip button and the "You said" line; 3–4
                    // outside exercise mode shows the subtitle; 0, or a final answer, hides the
                    // subtitle and skip button and loads the image. Example: Vezes 5 shows the
                    // skip button.
                    if(CorpoRequisicao.Vezes > 4)
                    {
                        BotaoPularEtapa.gameObject.SetActive(true);
                        if (!inExercise)
                        {
                            txtExemploResposta.SetActive(true);
                            
                        }
                        exerciseExample.text = "You said: " + answer.ZoeEntendeu + " - " + answer.TextoAudio;
                        LegendaSetada = true;

                    }
                    else if(CorpoRequisicao.Vezes > 2 && !inExercise)
                    {
                        exemploResposta = answer.TextoAudio;
                        exerciseExample.gameObject.SetActive(true);
                        LegendaSetada = true;

                    }
                    else if(CorpoRequisicao.Vezes == 0 || endConversation)
                    {
                        
                        if (!inExercise)
                        {
                            exerciseExample.gameObject.SetActive(false);
                            LegendaSetada = false;
                        }
                        BotaoPularEtapa.gameObject.SetActive(false);

                        StartCoroutine(SetImage(answer.img));

                    }


                    if (firstTime)
                    {
                        fixedUltimoIntent = ultimoIntent;
                        firstTime = false;
                    }
                    
                    using (WWW wwwclip = new WWW(FormatAudio(answer.url_audio)))
                    {
                        yield return wwwclip;
                        // The reply URL is decoded as WAV, without 3D sound or streaming.
                        clip = wwwclip.GetAudioClip(false, false, AudioType.WAV);
                        clip.name = "Answer";
                        source.clip = clip;
                    }
                    if (inExercise)
                    {
                        // A validated answer to a real attempt advances the phrase and raises both
                        // score counters, while the answer to the prompt request only clears
                        // exerciseFirst.
                        if(answer.Validou && exerciseFirst == false)
                        {
                            actualExercise++;
                            QuestionsController.QAcertos++;
                            QuestionsController.QTotal++;
                            StartCoroutine(SetImage(answer.img));
                        }
                        else if(exerciseFirst == true)
                        {
                            exerciseFirst = false;
                        }
                        setExerciseExample();
                    }
                }
                else if (!(inExercise && exerciseFirst))
                {
                    VezesErro++;
                    Erro = txt;
                }
            }
        }
    }

    /// <summary>
    /// Logs the reply URL and returns it unchanged.
    /// </summary>
    string FormatAudio(string urlAudio)
    {
        Debug.Log("Reformated Audio");
        
        Debug.Log(urlAudio); 
        return urlAudio;
    }

    /// <summary>
    /// In the animated flow it hands off to AnimeControl; otherwise it removes the ImgShow child
    /// and lets GeneralScript unlock and advance to the next step.
    /// </summary>
    void ExitConersation()
    {
        if (inAnime)
        {
            GetComponentInParent<AnimeControl>().endConversation();
        }
        else
        {
            Destroy(transform.Find("ImgShow").gameObject);
            var manager = GeneralScript.instance;
            manager.LiberarAvanco(true);
            manager.Avancar();
        }
    }
            

    /// <summary>
    /// An empty URL turns the image animation off; otherwise it downloads the image into
    /// ImgQuestion as a sprite pivoted at the bottom-left.
    /// </summary>
    IEnumerator SetImage(string url)
    {
        if (url.Length > 0)
        {
            faceAnime.SetBool("img", true);
            Image imgShow = GameObject.Find("ImgQuestion").GetComponent<Image>();
            using (WWW wwwImg = new WWW(url))
            {
                yield return wwwImg;
                imgShow.sprite = Sprite.Create(wwwImg.texture, new Rect(0, 0, wwwImg.texture.width, wwwImg.texture.height), new Vector2(0, 0));
            }
        }
        else
        {
            faceAnime.SetBool("img", false);

        }
    }

    /// <summary>
    /// GETs the first intent of conversationtree and, on status 200, keeps the reqIntent of the
    /// first entry; errors are only logged, so intent stays "".
    /// </summary>
    IEnumerator getIntent()
    {

        string url = route + "/api/alexa/getFirstIntentofTree/" + conversationtree;
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            www.downloadHandler = new DownloadHandlerBuffer();

            www.SetRequestHeader("token", Uri.EscapeDataString(token));
            yield return www.SendWebRequest();
            Debug.Log(www.downloadHandler.text);
            if (www.isHttpError || www.isNetworkError)
            {
                Debug.LogError(www.error);
            }
            else
            {
                Intent res = JsonUtility.FromJson<Intent>(www.downloadHandler.text);
                if (res.status == 200)
                {
                    intent = res.response[0].reqIntent;
                }
            }
        }
    }
    
    /// <summary>
    /// Shows the given text on txtError and makes it visible.
    /// </summary>
    void ErrorFind(string textToPass)
    {
        Text txt = GameObject.Find("txtError").GetComponent<Text>();
        txt.gameObject.SetActive(true);
        txt.text = textToPass;
    }

    
    /// <summary>
    /// Records from the microphone chosen by ReadingFile in 10-second segments at 24 kHz until end
    /// is set or clickedrecord drops. It merges the segments into one mono clip, trims the last
    /// segment to the time actually recorded, and writes the result over tempAudio.wav. Example for
    /// 23.5 s: 3 segments, Frac = 3.5 × 24000 = 84000, and merged length = 24000 × 10 × 2 + 84000 =
    /// 564000 samples.
    /// </summary>
    IEnumerator record()
    {
        end = false;
        int micToUse = ReadingFile.instance.CheckMicro();

        int samplerate = 24000; // 24 kHz
        
        yield return new WaitForSecondsRealtime(0.1f);

        // start the recording. it will stop by itself after 10 seconds
        List<AudioClip> clips = new List<AudioClip>();

        // Each segment is non-looping and 10 s long, so the loop below restarts the microphone
        // every 10 s.
        clips.Add(Microphone.Start(Microphone.devices[micToUse], false, 10, samplerate));

        float timeRecording = 0f;
        // wait until we are told to stop
        while (!end && clickedrecord)
        {
            // Time recorded in the current segment, reset to 0 each time a new segment starts.
            timeRecording += Time.deltaTime;
            if (timeRecording >= 10)
            {
                Microphone.End(Microphone.devices[micToUse]);
                clips.Add(Microphone.Start(Microphone.devices[micToUse], false, 10, samplerate));
                timeRecording = 0f;
            }
            yield return waitFrame;
        }
        Microphone.End(Microphone.devices[micToUse]);

        // Samples per second; it also serves as the frequency of the merged clip.
        int Totalsamples = samplerate;

        float Frac = (timeRecording * samplerate);

        AudioClip mergeAudio;
        if (clips.Count > 0)
        {
            int samples = (Totalsamples * 10 * (clips.Count - 1) + ((int)Frac));
            // A non-positive length falls back to a one-second clip.
            if(samples > 0)
                mergeAudio = AudioClip.Create("Merge", samples, 1, Totalsamples, false);
            else
                mergeAudio = AudioClip.Create("Merge", Totalsamples, 1, Totalsamples, false);

            
        }
        else
        {
            mergeAudio = AudioClip.Create("Merge", Totalsamples, 1, Totalsamples, false);
        }

        if (clips.Count > 0)
        { 

            List<float> samplesFloat = new List<float>();
            samplesFloat.Add(0);

            for (int i = 0; i < clips.Count; i++)
            {
                if (i == clips.Count - 1)
                {
                    float[] cutSamples = new float[clips[i].samples * clips[i].channels];
                    clips[i].GetData(cutSamples, 0);

                    List<float> Cut = new List<float>();
                    Cut.AddRange(cutSamples);

                    // Keeps only the first Frac samples of the last segment. Example: at 3.5 s it
                    // keeps 84000 samples and removes 240000 − 84000 = 156000.
                    int lenghtLeft = ((Totalsamples * 10) - ((int)Frac));
                    Cut.RemoveRange(((int)Frac), lenghtLeft);

                    samplesFloat.AddRange(Cut);
                }
                else
                {
                    float[] cutSamples = new float[clips[i].samples * clips[i].channels];

                    clips[i].GetData(cutSamples, 0);
                    samplesFloat.AddRange(cutSamples);
                }
            }
            mergeAudio.SetData(samplesFloat.ToArray(), 0);

        }

        // Deletes the previous recording before writeFile writes the new one.
        if (System.IO.File.Exists(Application.persistentDataPath + "/tempAudio.wav"))
        {
            System.IO.File.Delete(Application.persistentDataPath + "/tempAudio.wav");
        }

        writeFile.CreateAudio(mergeAudio);

    }


    /// <summary>
    /// Form fields for a recognition request; Matricula and IDUnidade come from ReadingFile when
    /// the object is constructed.
    /// </summary>
    public class BodyReq
    {
        public int Matricula = Convert.ToInt32(ReadingFile.idmatricula);
        public int Modo;
        public int Seq;
        public int Vezes;
        public int ChatTimeID;
        public int Ordem;
        public int IDUnidade = Convert.ToInt32(ReadingFile.idUnit);
        public int IDAula;
        public int IDExercicio;
        public byte[] Arquivo;
        public string Mensagem = "";
    }

    /// <summary>
    /// Reply parsed by JsonUtility, so each field name must match its JSON key.
    /// </summary>
    public class Answer
    {
        public int status;
        public string url_audio;
        public string TextoAudio;
        public int Vezes;
        public string ExemploResposta;
        public bool Final;
        public double Coerencia;
        public bool Validou;
        public string ZoeEntendeu;
        public int Ordem;
        public int ZoeTalking;
        public int ProximoZoeTalking;
        public int Legenda;
        public int Modo;
        public int Seq;
        public string img;
    }

    /// <summary>
    /// Parsed reply of getIntent; only the first entry of response is used.
    /// </summary>
    [Serializable]
    public class Intent
    {
        public int status;
        public ResponseIntent[] response;
    }

    [Serializable]
    public class ResponseIntent
    {
        public string reqIntent;
    }

    /// <summary>
    /// Numeric values sent as Modo; this class uses only 1 (guided conversation) and 3
    /// (pronunciation exercise).
    /// </summary>
    [Serializable]
    public enum TipoConversacao{
        ConversacaoLivre = 0,
        ConversacaoDirigida = 1,
        ModoConfiguracao = 2,
        ExercicioPronuncia = 3,
        ModoRepeticao =  4,
    }

}
