/*
 * Runs one class scene. Awake caches scene objects, reads the class id and labels from PlayerPrefs
 * and starts api.getEtapas. startDownloadingVideos walks the steps in etapa, fetches each step's
 * resources in turn and raises etapaPronto. checkNextStep waits on that counter, gives coins,
 * advances minExercises and spawns the page that matches the step's type string. Every page passes
 * through GlobalchangeofNames, which names the old page "1" and the new one "2", and then through
 * waitNShow, which fires the Animator's "change" trigger. Avancar decides whether to show the next
 * question, the exercise end screen, the next step or the end of the class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GeneralScript : MonoBehaviour
{
    /// <summary>
    /// Colour palette for spawned pages, picked with Random.Range(0, Count). An empty list makes
    /// the index lookup throw.
    /// </summary>
    [SerializeField]
    public List<GroupColors> colorsGroups = new List<GroupColors>();

    private Animator thisAnime;
    /// <summary>
    /// Set in Awake. MicChooseController reads the microphone sprites through it.
    /// </summary>
    public static GeneralScript instance;
    /// <summary>
    /// Stays true until the first checkNextStep runs. While it is true, checkNextStep shows
    /// etapa[minExercises] without advancing, and Avancar always takes the step branch.
    /// </summary>
    public bool firstQuestion = true;

    public bool stepsReady;
    public bool weakConnection;
    /// <summary>
    /// The "Avancar" button. waitNShow hides it and LiberarAvanco shows it again.
    /// </summary>
    private GameObject avance;
    public GroupColors activeColor;

    private WaitForEndOfFrame waitFrame = new WaitForEndOfFrame();

    /// <summary>
    /// Questions of the running exercise, indexed by actualExercise. FinishExercise clears it.
    /// </summary>
    public List<TypesClass.Questions> questions = new List<TypesClass.Questions>();
    public List<int> animes = new List<int>();
    public List<string> links = new List<string>();
    public List<int> idAnimations = new List<int>();

    public RectTransform rightrect;
    public RectTransform midrect;
    public RectTransform leftrect;

    public ApiClass api;

    public int maxExercises;
    public int minExercises;

    public Slider sliderProgress;

    /// <summary>
    /// Steps of the class. minExercises is the index of the current step.
    /// </summary>
    public ApiClass.EtapasResponse[] etapa;

    public static int idClasses;

    private GameObject sairAula;

    /// <summary>
    /// Set by an "Exercício" step. While it is true, Avancar moves through questions instead of
    /// steps.
    /// </summary>
    private bool inExercise;
    /// <summary>
    /// Chooses the page in SpawnNextExercise. 1 and 5 spawn a question page and 4 spawns a
    /// conversation face. Any other value spawns nothing, but waitNShow still runs.
    /// </summary>
    public int actualType;
    private int actualExercise;

    /// <summary>
    /// A value of 2 turns off coin rewards in AddMoreCoins.
    /// </summary>
    public int completed;
    /// <summary>
    /// Coins are only given for steps whose index is at least this value.
    /// </summary>
    public int stepstarted;

    /// <summary>
    /// Allows one retry per exercise. ResetExercise clears it, and FinishExercise and each
    /// "Exercício" step set it again.
    /// </summary>
    public bool canRetry = true;

    private bool readAllVideos;

    public ApiClass.ResponseExerciseAnime[] exercisesAnime;

    private GameObject joojObject;
    /// <summary>
    /// Set when a type 4 conversation page is spawned. Avancar then goes straight to the end
    /// screen.
    /// </summary>
    private bool infaceExercise;

    public bool doneLaunchingnotes;
    /// <summary>
    /// Number of steps startDownloadingVideos has handled. Skipped steps before minExercises are
    /// counted too.
    /// </summary>
    private int etapaPronto;

    private GameObject load;

    /// <summary>
    /// Name polled through api.hasDownloadedVideo while a "Mídia" step downloads. It is reset to
    /// "a" after each step.
    /// </summary>
    public string downloadingVideo;

    /// <summary>
    /// Makes sure repeated Avancar calls on the last question open only one end screen.
    /// SpawnNextExercise clears it.
    /// </summary>
    public bool ExercicioPronunciaFinalizado = false;

    /// <summary>
    /// Buttons built by ShowMics. A button's position in the list equals its device index, which
    /// ChooseMic relies on.
    /// </summary>
    private List<GameObject> mics = new List<GameObject>();
    public GameObject prefabMic;
    public Sprite micChosenOne;
    public Sprite micNotChosenOne;

    [Serializable]
    public class GroupColors
    {
        public Color clara, escura;
    }

    /// <summary>
    /// Sets the range to maxExercises and animates the handle to the current step, minExercises.
    /// </summary>
    public void SetSlider()
    {
        sliderProgress.maxValue = maxExercises;
        StartCoroutine(SliderPos(minExercises));
    }

    /// <summary>
    /// Moves linearly from the current value to the target in about half a second, since time grows
    /// by twice deltaTime. Example: from 2 to 3, after 0.25 s the value is 2.5. The last loop pass
    /// can overshoot because time may pass 1, so the final assignment snaps to the exact value.
    /// </summary>
    private IEnumerator SliderPos(float value)
    {
        var startingvalue = sliderProgress.value;
        var toFillValue = value - sliderProgress.value;

        float time = 0;

        while (time < 1f)
        {
            time += Time.deltaTime * 2;
            sliderProgress.value = startingvalue + (toFillValue * time);
            yield return waitFrame;
        }

        sliderProgress.value = value;
    }

    private void Awake()
    {
        // GameObject.Find only returns active objects, so these objects must start active and are
        // switched off only after they are cached.
        load = transform.Find("Load").gameObject;
        load.SetActive(false);


        joojObject = GameObject.Find("GameControl");
        joojObject.SetActive(false);

        sairAula = GameObject.Find("GoOutScreen");
        sairAula.SetActive(false);

        firstQuestion = true;
        sliderProgress = GameObject.Find("SliderProgress").GetComponent<Slider>();


        idClasses = PlayerPrefs.GetInt("idClass");

        // Assigned before getEtapas starts, so code it triggers can already reach
        // GeneralScript.instance.
        instance = this;
        avance = GameObject.Find("Avancar");
        rightrect = GameObject.Find("RightRect").GetComponent<RectTransform>();
        midrect = GameObject.Find("MiddleRect").GetComponent<RectTransform>();
        leftrect = GameObject.Find("LeftRect").GetComponent<RectTransform>();
        GameObject.Find("NomeAula").GetComponent<Text>().text = PlayerPrefs.GetString("NomeAula");
        GameObject.Find("Descricao").GetComponent<Text>().text = PlayerPrefs.GetString("Desc");

        thisAnime = GetComponent<Animator>();
        api = GetComponent<ApiClass>();
        StartCoroutine(api.getEtapas());
    }

    /// <summary>
    /// Removes the previous page, which GlobalchangeofNames renamed to "1".
    /// </summary>
    public void destroyNbrOne()
    {
        Destroy(GameObject.Find("1"));
        StartCoroutine(resetBundle());
    }

    private IEnumerator resetBundle()
    {
        yield return waitFrame;
    }

    /// <summary>
    /// Builds the page for question actualExercise of the current exercise and then plays the
    /// change animation.
    /// </summary>
    public void SpawnNextExercise()
    {
        ExercicioPronunciaFinalizado = false;
        switch (actualType)
        {
            case 1:
                var objA = Instantiate(Resources.Load<GameObject>("Class/Question"));
                GlobalchangeofNames(objA);
                var questionsController = objA.GetComponent<QuestionsController>();
                var colorToUse = Random.Range(0, colorsGroups.Count);
                questionsController.create(colorsGroups[colorToUse], questions[actualExercise], actualExercise, false);
                break;
            case 5:
                var qmu = Instantiate(Resources.Load<GameObject>("Class/Question"));
                GlobalchangeofNames(qmu);
                var qmuscript = qmu.GetComponent<QuestionsController>();
                var colorToUseQmu = Random.Range(0, colorsGroups.Count);
                qmuscript.create(colorsGroups[colorToUseQmu], questions[actualExercise], actualExercise, false);
                break;
            case 4:
                var obj = Instantiate(Resources.Load<GameObject>("Class/FaceMitsuku"), transform);
                GlobalchangeofNames(obj);
                var conversa = obj.GetComponent<Conversation>();
                conversa.CorpoRequisicao.ChatTimeID = 0;
                conversa.CorpoRequisicao.IDAula = etapa[minExercises].idclasses;
                conversa.CorpoRequisicao.IDExercicio = etapa[minExercises].idexercises;
                conversa.exercisePhrase.Clear();
                // A conversation exercise gets every question's enunciado at once as its phrase
                // list, instead of one question per page.
                for (var i = 0; i < questions.Count; i++)
                {
                    conversa.exercisePhrase.Add(questions[i].enunciado);
                }

                var isMaster = false;
                // Teacher mode is used only for userType 1 with an empty masterUser.
                if (ReadingFile.instance.userType == 1 && ReadingFile.instance.masterUser == "")
                {
                    isMaster = true;
                }

                conversa.fakeStart(isMaster, false, true); //boleano now means teacher

                infaceExercise = true; //started
                break;
        }

        StartCoroutine(waitNShow());
    }

    /// <summary>
    /// Resets the exercise state. Avancar then sees inExercise false and moves to the next step or
    /// to the end of the class.
    /// </summary>
    public void FinishExercise()
    {
        questions.Clear();
        inExercise = false;
        actualExercise = 0;
        infaceExercise = false;
        canRetry = true;
        Avancar();
    }

    /// <summary>
    /// Spawns the exercise end screen. pronuncia is set only for type 4.
    /// </summary>
    private void EndExerciseScreen()
    {
        var conclusion = Instantiate(Resources.Load<GameObject>("Class/ConcluiuExercicio"));
        GlobalchangeofNames(conclusion);
        var end = conclusion.GetComponent<endController>();
        if (actualType == 4)
        {
            end.pronuncia = true;
        }
        else
        {
            end.pronuncia = false;
        }

        // Once the retry is used, ReiniciarBtn is dimmed to half alpha and the question list is
        // passed to the end screen.
        if (!canRetry)
        {
            var imageFade = GameObject.Find("ReiniciarBtn").GetComponent<Image>();
            var col = imageFade.color;
            imageFade.color = new Color(col.r, col.g, col.b, 0.5f);
            conclusion.GetComponent<endController>().ListQuestions(questions);
        }

        StartCoroutine(waitNShow());
    }

    /// <summary>
    /// Runs at most once per exercise. Example: 3 questions with 5 entries in answersdb leaves 2
    /// entries. The trailing answers added through addanswerdb are removed before the exercise
    /// restarts at question 0. Type 4 keeps its answers.
    /// </summary>
    public void ResetExercise()
    {
        if (canRetry)
        {
            if (actualType != 4)
            {
                for (var i = 0; i < questions.Count; i++)
                {
                    int lastIndex = api.updateStep.answersdb.Count - 1;
                    api.updateStep.answersdb.RemoveAt(lastIndex);
                }
            }

            actualExercise = 0;
            SpawnNextExercise();
            canRetry = false;
        }
    }

    public void StartDownloadVideosVoid()
    {
        StartCoroutine(startDownloadingVideos());
    }

    /// <summary>
    /// Handles steps strictly in order, waiting for each download before the next one. Steps before
    /// minExercises are only counted. Example: with minExercises 2, etapaPronto reaches 2 at once
    /// and then step 2 downloads.
    /// </summary>
    public IEnumerator startDownloadingVideos()
    {
        yield return waitFrame;
        idAnimations.Clear();
        Debug.Log(etapa.Length + " - " + minExercises);
        for (var i = 0; i < etapa.Length; i++)
        {
            Debug.Log(etapa[i].type);
            if (i >= minExercises)
            {
                if (etapa[i].type == "Mídia")
                {
                    Debug.Log("TIPO MIDIA");
                    StartCoroutine(api.getVideo(etapa[i].idexercises, true));
                    yield return waitFrame;
                    // Polls every 0.25 s of real time, so it keeps working while timeScale is 0.
                    while (!api.hasDownloadedVideo(downloadingVideo))
                    {
                        yield return new WaitForSecondsRealtime(0.25f);
                    }

                    yield return waitFrame;
                }
                else if (etapa[i].type == "Animação")
                {
                    yield return StartCoroutine(DownloadfacesSprites());
                    yield return StartCoroutine(api.getAnimacao(etapa[i].idexercises));
                    yield return waitFrame;
                }
                else if (etapa[i].type == "Diálogo")
                {
                    var w = new ChConversations_Controller();
                    yield return StartCoroutine(api.GetAllFeelings());
                    yield return StartCoroutine(api.GetConversationDetails(etapa[i].idexercises));

                    yield return StartCoroutine(api.DownloadCharConvResources());
                    yield return waitFrame;
                }
                else if (etapa[i].type == "ChatTime" || etapa[i].type == "Conversação" ||
                         etapa[i].type == "Exercício")
                {
                    yield return StartCoroutine(DownloadfacesSprites());
                    yield return waitFrame;
                }
            }

            // Runs for every step, including types without a branch here, so etapaPronto always
            // ends equal to etapa.Length.
            downloadingVideo = "a";
            etapaPronto++;
            Debug.Log("Pronto++");
        }

        readAllVideos = true;
    }

    /// <summary>
    /// Tries Resources.Load again every real-time second until "Jogo/Cena01" loads, then
    /// instantiates it once.
    /// </summary>
    private IEnumerator instantiateFile()
    {
        var created = false;
        GameObject objCreate = null;
        while (!created)
        {
            objCreate = Resources.Load<GameObject>("Jogo/Cena01");
            if (objCreate != null)
            {
                created = true;
            }
            else
            {
                yield return new WaitForSecondsRealtime(1);
            }
        }

        Instantiate(objCreate);
    }


    /// <summary>
    /// Takes the else branch only when no exercise is running, this is not the first step and
    /// minExercises is already the last index. Example: 5 steps with minExercises 4 ends the class.
    /// </summary>
    public void Avancar()
    {
        if ((!inExercise && minExercises < etapa.Length - 1) || (inExercise || firstQuestion))
        {
            if (!inExercise)
            {
                StartCoroutine(checkNextStep());
            }
            else if (actualExercise + 1 == questions.Count || infaceExercise)
            {
                // The flag is cleared only by SpawnNextExercise, so extra calls on the last
                // question do nothing.
                if (ExercicioPronunciaFinalizado == false)
                {
                    ExercicioPronunciaFinalizado = true;
                    EndExerciseScreen();
                }
            }
            else
            {
                actualExercise++;
                SpawnNextExercise();
            }
        }
        else
        {
            //ITS THE END OF THE CLASS
            api.updateStep.finishedclass = 1;
            // Marks the class finished and posts it before the ending page appears.
            api.updateStep.continueClass = 0;
            StartCoroutine(api.updateStepClass());
            SpawnEnd();
        }
    }

    public void addanswerdb(string answer)
    {
        // Answers pile up in order, which lets ResetExercise remove an exercise's answers from the
        // end.
        api.updateStep.answersdb.Add(answer);
    }

    public void CompleteGame(int i)
    {
        api.updateStep.notegame = i;
        StartCoroutine(api.launchGames(i, etapa[minExercises].idexercises));
    }

    public void GlobalchangeofNames(GameObject newObj)
    {
        // Needs an object named "2" to exist. The old page is renamed to "1" and is left for
        // destroyNbrOne to delete.
        GameObject.Find("2").name = "1";
        newObj.name = "2";

        newObj.transform.SetParent(transform);
        RectTransform rect = newObj.GetComponent<RectTransform>();
        rect.localScale = new Vector3(1f, 1f, 1f);
        // The new page starts at the right rect's position under this transform, at unit scale.
        rect.anchoredPosition = rightrect.anchoredPosition;
    }

    public void CheckLoadScreenNConnection()
    {
        if (load.activeSelf)
        {
            GameObject.Find("WarningConnection").GetComponent<CanvasGroup>().alpha = 1;
        }
    }

    /// <summary>
    /// SetAsLastSibling draws the load screen on top of every page. The connection warning shows
    /// only when weakConnection is set.
    /// </summary>
    private void SetLoadActive(bool state)
    {
        if (state)
        {
            load.SetActive(true);
            load.transform.SetAsLastSibling();
            if (weakConnection)
            {
                GameObject.Find("WarningConnection").GetComponent<CanvasGroup>().alpha = 1;
            }
        }
        else
        {
            load.SetActive(false);
        }
    }

    /// <summary>
    /// Coins depend on the type of etapa[minExercises]. Unlisted types give 10.
    /// </summary>
    private int GetQuantityOfCoins(string tipoEtapa)
    {
        switch (etapa[minExercises].type)
        {
            case "Mídia":
                return 10;
            case "Exercício":
                return 20;
            case "Slide":
                return 5;
            case "Animação":
                return 15;
            case "Conversação":
                return 15;
            case "ChatTime":
                return 10;
            case "Jogo":
                return 15;
            case "Diálogo":
                return 15;
            case "ListenRepeat":
                return 15;
            default:
                return 10;
        }
    }

    public IEnumerator checkNextStep()
    {
        Debug.Log("OUTRO");
        Debug.Log(minExercises + " - " + etapaPronto);
        // The load screen stays up until the step about to be shown is prepared. Example: for
        // minExercises 2, it waits until etapaPronto reaches 3, or 4 when moving on from step 2.
        while ((firstQuestion ? minExercises : minExercises + 1) >= etapaPronto)
        {
            SetLoadActive(true);
            yield return waitFrame;
        }

        yield return waitFrame;
        SetLoadActive(false);
        yield return waitFrame;
        // Coins are given for the step being left, before minExercises moves on. After that the
        // server update is marked as a continued class.
        if (!firstQuestion)
        {
            Debug.Log("AQ1");
            AddMoreCoins(GetQuantityOfCoins(etapa[minExercises].type));
            minExercises++;
            SetSlider();
            api.changeActualExercises(minExercises);

            api.updateStep.continueClass = 1;
        }
        else
        {
            Debug.Log("AQ2");
            firstQuestion = false;
        }

        Debug.Log("ANTES");
        switch (etapa[minExercises].type)
        {
            case "Mídia":
                Debug.Log("MIDIA");
                StartCoroutine(SpawnVideo(etapa[minExercises].idexercises, etapa[minExercises].obs));
                break;
            case "Exercício":
                StartCoroutine(api.getExercise(etapa[minExercises].idexercises, false));
                canRetry = true;
                inExercise = true;
                break;
            case "Slide":
                StartCoroutine(api.getSlide(etapa[minExercises].idexercises));
                break;
            case "Animação":
                StartCoroutine(SpawnAnime(etapa[minExercises].idexercises));
                break;
            case "Conversação":
                StartCoroutine(SpawnConversationFace(etapa[minExercises].idexercises));
                break;
            case "ChatTime":
                StartCoroutine(SpawnConversationFace(etapa[minExercises].idexercises));
                break;
            case "Jogo":
                joojObject.SetActive(true);
                // The same description is used both to extract the game tag and as the shown game
                // name.
                StartCoroutine(SpawnJooj(etapa[minExercises].description, etapa[minExercises].description));
                break;
            case "Diálogo":
                StartCoroutine(SpawnCharactersConversation(etapa[minExercises].idexercises));
                break;
            case "ListenRepeat":
                StartCoroutine(api.getListenRepeat(etapa[minExercises].idexercises));
                break;
        }
    }

    /// <summary>
    /// After one real-time second, deletes the local video file of a "Mídia" step,
    /// persistentDataPath/videoFile_&lt;id&gt;.mp4. Other types are left alone.
    /// </summary>
    public IEnumerator CheckNUnuseAssets(int nbrEtapa)
    {
        yield return new WaitForSecondsRealtime(1);
        switch (etapa[nbrEtapa].type)
        {
            case "Mídia":
                string pathToFile = Application.persistentDataPath + "/videoFile_" + etapa[nbrEtapa].idexercises + ".mp4";
                if (File.Exists(pathToFile))
                {
                    File.Delete(pathToFile);
                }

                break;
            case "ListenRepeat":
                break;
        }
    }


    private IEnumerator SpawnCharactersConversation(int idConversation)
    {
        var createObj = Instantiate(Resources.Load<GameObject>("Class/CharactersConversation"));
        GlobalchangeofNames(createObj);
        StartCoroutine(waitNShow());
        // The page is shown first. It gets its conversation id one real-time second later.
        yield return new WaitForSecondsRealtime(1);
        var chConv = createObj.GetComponent<ChConversations_Controller>();
        chConv.SetInformations(idConversation);
    }


    /// <summary>
    /// Returns the text between the first "&lt;&lt;" and the next "&gt;&gt;". Example: "Play
    /// &lt;&lt;Memory&gt;&gt; now" becomes "Memory". With no "&lt;&lt;" it returns the string
    /// "NULL". A "&lt;&lt;" with no later "&gt;&gt;" makes Remove(-1) throw.
    /// </summary>
    public static string FormatTag(string desc)
    {
        if (desc.IndexOf("<<") < 0)
            return "NULL";
        var addUp = desc.Remove(0, desc.IndexOf("<<") + 2);

        return addUp.Remove(addUp.IndexOf(">>"));
    }

    /// <summary>
    /// A game counts as valid only if it has a tag and Resources holds "Games/&lt;tag&gt;/Info".
    /// </summary>
    private bool checkGame(string desc)
    {
        var val = FormatTag(desc);
        if (val == "NULL")
        {
            return false;
        }

        if (Resources.Load<GameObject>("Games/" + val + "/Info") == null)
        {
            return false;
        }

        return true;
    }

    private IEnumerator SpawnConversationFace(int conversationtree)
    {
        var obj = Instantiate(Resources.Load<GameObject>("Class/FaceMitsuku"), transform);
        GlobalchangeofNames(obj);
        var conversa = obj.GetComponent<Conversation>();
        conversa.conversationtree = conversationtree;
        conversa.CorpoRequisicao.ChatTimeID = conversationtree;
        conversa.CorpoRequisicao.IDAula = etapa[minExercises].idclasses;
        conversa.CorpoRequisicao.IDExercicio = etapa[minExercises].idexercises;
        // userType 1 starts the conversation in teacher mode.
        if (ReadingFile.instance.userType == 1)
        {
            conversa.fakeStart(true, false, false);
        }
        else
        {
            conversa.fakeStart(false, false, false);
        }

        StartCoroutine(waitNShow());
        yield break;
    }


    private IEnumerator SpawnJooj(string descGame, string description)
    {
        // An invalid game step is skipped by advancing at once.
        if (!checkGame(descGame))
        {
            Avancar();
            yield break;
        }

        var createObj = Instantiate(Resources.Load<GameObject>("Class/GameLoad"));
        createObj.GetComponent<GamePage>().tagGame = FormatTag(descGame);
        createObj.GetComponent<GamePage>().gameName = description;
        // Waits one frame after instantiating before the page is renamed and shown.
        yield return waitFrame;
        GlobalchangeofNames(createObj);
        StartCoroutine(waitNShow());

        var script = createObj.GetComponent<GamePage>();
        var colorToUse = Random.Range(0, colorsGroups.Count);
        script.fakeStart(colorsGroups[colorToUse]);
    }

    private IEnumerator SpawnAnime(int idanimations)
    {
        // Waits for getExerciseAnime before the animation page receives exercisesAnime.
        yield return StartCoroutine(api.getExerciseAnime(etapa[minExercises].idexercises));
        var createObj = Instantiate(Resources.Load<GameObject>("Class/Animacao"));
        GlobalchangeofNames(createObj);
        var controlar = createObj.GetComponent<AnimeControl>();
        StartCoroutine(controlar.secondStart(idanimations, exercisesAnime));
        StartCoroutine(waitNShow());
    }


    public void SpawnSlide(int nbr, int idSlides)
    {
        var createObj = Instantiate(Resources.Load<GameObject>("Class/Slides/Slide"));
        GlobalchangeofNames(createObj);
        var createImgScript = createObj.GetComponent<SlideController>();
        var colorToUse = Random.Range(0, colorsGroups.Count);
        StartCoroutine(waitNShow());
        StartCoroutine(createImgScript.createImgsCoroutine(nbr, idSlides, colorsGroups[colorToUse]));
    }


    public void SpawnLR(int idLR)
    {
        GameObject createObj = Instantiate(Resources.Load<GameObject>("Class/DialogStep/CanvasDialog"));
        GlobalchangeofNames(createObj);
        CreateDialog createDialog = createObj.GetComponentInChildren<CreateDialog>();
        StartCoroutine(createDialog.createDialogTextCoroutine());

        StartCoroutine(waitNShow());
    }

    public IEnumerator SpawnVideo(int idmedia, string publishId)
    {
        var createObj = Instantiate(Resources.Load<GameObject>("Class/Video"));
        GlobalchangeofNames(createObj);
        StartCoroutine(waitNShow());
        // Waits one real-time second after the page is shown before the video starts.
        yield return new WaitForSecondsRealtime(1);
        createObj.GetComponent<VideoController>().fakeStart(idmedia, publishId);
        yield return waitFrame;
    }

    public void LiberarAvanco(bool right)
    {
        avance.SetActive(true);
    }

    /// <summary>
    /// Rebuilds one button per Microphone.devices entry. index is copied inside the loop so each
    /// listener keeps its own value, not the loop's final i. The saved choice is highlighted at the
    /// end.
    /// </summary>
    public void ShowMics(Transform content)
    {
        foreach (var mic in mics)
        {
            Destroy(mic);
        }
        mics.Clear();
        for (var i = 0; i < Microphone.devices.Length; i++)
        {
            var index = i;
            var mic = Instantiate(prefabMic, content);
            mic.GetComponent<MicChooseController>().SetInfo(i);
            mic.GetComponent<Button>().onClick.AddListener(() => ChooseMic(index));
            mics.Add(mic);
        }
        ChooseMic(ReadingFile.instance.micChosen);
    }

    /// <summary>
    /// Saves the choice and highlights only the matching button. An index with no button highlights
    /// none.
    /// </summary>
    public void ChooseMic(int index)
    {
        ReadingFile.instance.micChosen = index;
        for (var i = 0; i < mics.Count; i++)
        {
            if (i == index)
            {
                mics[i].GetComponent<MicChooseController>().ChooseThis();
            }
            else
            {
                mics[i].GetComponent<MicChooseController>().UnChoose();
            }
        }
    }

    public void SairDaAula()
    {
        sairAula.SetActive(true);
    }

    /// <summary>
    /// Yes saves progress and leaves the class. No only hides the confirmation screen.
    /// </summary>
    public void ConfirmSair(bool yes)
    {
        if (yes)
        {
            GameObject.Find("Canvas").SetActive(true);
            StartCoroutine(SairAula());
        }
        else
        {
            sairAula.SetActive(false);
        }
    }

    /// <summary>
    /// Saves minExercises as the current exercise and waits for the upload before leaving. When a
    /// game is running, it is ended first.
    /// </summary>
    private IEnumerator SairAula()
    {
        Instantiate(Resources.Load<GameObject>("Class/ReturningToMenu"), GameObject.Find("Canvas - GoOut").transform)
            .transform.SetAsLastSibling();
        yield return waitFrame;
        api.updateStep.actualexercise = minExercises;
        yield return StartCoroutine(api.updateStepClass());

        var gc = GameControl.instance;
        if (gc.inGame)
        {
            gc.SetOriginalCanvasActive();
            StartCoroutine(SairEnquantoEmJogo());
        }
        else
        {
            SceneManager.LoadSceneAsync(0, LoadSceneMode.Single);
        }
    }

    private IEnumerator SairEnquantoEmJogo()
    {
        var gr = GameControl.instance.gameCreate.GetComponentInChildren<GamesResourcesFinder>();
        if (gr != null)
        {
            // EndGame runs only if the game object has a GamesResourcesFinder.
            yield return StartCoroutine(gr.EndGame(true, true));
        }

        yield return waitFrame;
        SceneManager.LoadSceneAsync(0, LoadSceneMode.Single);
    }

    /// <summary>
    /// Waits two frames so the new page is set up. Rebind resets the Animator so the "change"
    /// trigger plays from the start.
    /// </summary>
    private IEnumerator waitNShow()
    {
        avance.SetActive(false);
        yield return waitFrame;
        yield return waitFrame;

        thisAnime.Rebind();
        thisAnime.SetTrigger("change");
    }

    public void EndClass()
    {
        // Returns to scene 0 only once doneLaunchingnotes is set.
        if (doneLaunchingnotes)
        {
            SceneManager.LoadSceneAsync(0, LoadSceneMode.Single);
        }
    }

    public void SpawnEnd()
    {
        var createObj = Instantiate(Resources.Load<GameObject>("Class/Ending"));
        GlobalchangeofNames(createObj);
        StartCoroutine(waitNShow());
    }

    public void ShowSteps()
    {
    }

    /// <summary>
    /// Ensures the face sprites download only once per scene.
    /// </summary>
    public bool hasdownloadedIitens;

    public void DownloadImageSprs()
    {
        StartCoroutine(DownloadfacesSprites());
    }

    /// <summary>
    /// Splits actualItens on ';' and uses the first four entries, in the order eyes, cheek, face
    /// and glasses. It needs at least four entries.
    /// </summary>
    private IEnumerator DownloadfacesSprites()
    {
        Debug.Log("Baixar Sprites");
        if (!hasdownloadedIitens)
        {
            var customize = GetComponent<APICustomize>();
            yield return StartCoroutine(customize.checkItens());
            var itensActual = customize.actualItens.Split(';');
            faceObjects = new FaceObjects();
            yield return StartCoroutine(DownloadPhoto("eyes", itensActual[0]));
            yield return StartCoroutine(DownloadPhoto("cheek", itensActual[1]));
            yield return StartCoroutine(DownloadPhoto("face", itensActual[2]));
            yield return StartCoroutine(DownloadPhoto("glasses", itensActual[3]));
            hasdownloadedIitens = true;
        }
    }

    [Serializable]
    public class FaceObjects
    {
        public Sprite eyes;
        public Sprite cheek;
        public Sprite face;
        public Sprite glasses;
    }

    private IEnumerator DownloadPhoto(string part, string resource)
    {
        // A resource name containing "_0" leaves that face part empty.
        if (resource.Contains("_0"))
        {
            SetPartFace(part, null);
        }
        else
        {
            var url = "http://" + ReadingFile.iploc + "/zoeGamesResources/CustomizeZoe/" + resource + ".png";
            Debug.Log(url);
            using (var www = new WWW(url))
            {
                yield return www;
                // Builds the sprite from the whole downloaded texture, with its pivot at the
                // bottom-left corner.
                var sprite = Sprite.Create(www.texture,
                    new Rect(0.0f, 0.0f, www.texture.width, www.texture.height),
                    new Vector2(0, 0));
                SetPartFace(part, sprite);
            }
        }
    }

    /// <summary>
    /// Unknown part names are ignored.
    /// </summary>
    private void SetPartFace(string part, Sprite value)
    {
        switch (part)
        {
            case "eyes":
                faceObjects.eyes = value;
                break;
            case "cheek":
                faceObjects.cheek = value;
                break;
            case "face":
                faceObjects.face = value;
                break;
            case "glasses":
                faceObjects.glasses = value;
                break;
        }
    }

    /// <summary>
    /// Replaced with a new instance each time the sprites download.
    /// </summary>
    public FaceObjects faceObjects;


    /// <summary>
    /// No coins once completed is 2, and none for steps before stepstarted.
    /// </summary>
    private void AddMoreCoins(int coinsToAdd)
    {
        if (completed == 2)
            return;
        if (minExercises >= stepstarted)
        {
            StartCoroutine(APICustomize.instance.GiveCoins(coinsToAdd));
        }
    }
}
