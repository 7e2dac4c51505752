/*
 * Fetches lesson data and media from a REST server through UnityWebRequest coroutines, writes
 * progress back to it, and hands results to GeneralScript, AnimeControl and
 * ChConversations_Controller. Awake starts GetRouteCor and CheckStep together. GetRouteCor copies
 * route from ReadingFile once ReadingFile reports canGo, and gotRoute holds CheckStep until then.
 * Requests send a token header and parse the body with JsonUtility into the nested serializable
 * classes, and most handlers act only on status 200. Progress is kept in updateStep, which
 * CheckStep fills and updateStepClass sends; when a class is finished, updateStepClass also posts
 * the answers, notes and lock. Files are saved under Application.persistentDataPath by
 * DownloadResource, getVideoAnime and the conversation helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Publishes itself through the static instance so other scripts can start its coroutines. The
/// coroutines run on this MonoBehaviour, so deactivating or destroying its GameObject stops any
/// request in flight.
/// </summary>
public class ApiClass : MonoBehaviour
{
    public static ApiClass instance;
    /// <summary>
    /// This is only a starting value. GetRouteCor overwrites it with ReadingFile.route before
    /// setting gotRoute. Every request URL except DownloadResource's is built from this field.
    /// </summary>
    public string route = "http://203.0.113.10:3337";
    public int homeflames;
    /// <summary>
    /// One entry per DownloadFile call. name holds the publish id that hasDownloadedVideo matches
    /// on, and state turning true ends DownloadFile's wait.
    /// </summary>
    [System.Serializable]
    public class DownloadLogs
    {
        public string name;
        public bool state;
    }
    /// <summary>
    /// DownloadFile keeps the index of the entry it adds, and the entry is updated through that
    /// index. Removing or reordering entries would make the wrong entry get marked.
    /// </summary>
    public List<DownloadLogs> downloadLogs;
    /// <summary>
    /// Set by CheckStep when the server reports the class as already completed. While it is true,
    /// updateStepClass resends answersPrevious unchanged, and launchGames and launchAnswer post
    /// nothing.
    /// </summary>
    bool dontlaunchAnswers;
    /// <summary>
    /// Answer id string from the server for a completed class, sent back verbatim as answersdb.
    /// </summary>
    string answersPrevious;
    public bool gotRoute;

    /// <summary>
    /// Payload from the last successful getListenRepeat, replaced on each success. It is static so
    /// it can be read without the instance.
    /// </summary>
    public static listenRepeat listen_repeat;
    /// <summary>
    /// Filled by GetConversationDetails and read by DownloadCharConvResources, which needs at least
    /// one entry.
    /// </summary>
    List<ChConversations_Controller.ConversationModel> ListaConversacao;
    List<ChConversations_Controller.FeelingsModel> ListaFeelings;

    /// <summary>
    /// Rebuilt as a new list by getQuestion for each exercise, then filled by index in getAnswers.
    /// getExercise hands this same list object to its consumer, so a later getQuestion replaces the
    /// list rather than changing the one already handed out.
    /// </summary>
    public List<TypesClass.Questions> createquestion = new List<TypesClass.Questions>();
    /// <summary>
    /// Read once in Awake, so requests send the value stored at that moment. GetConversationDetails
    /// and GetAllFeelings instead read PlayerPrefs on each call.
    /// </summary>
    string token;
    GeneralScript general;
    /// <summary>
    /// JsonUtility maps JSON keys to public fields by exact name, so a renamed field silently keeps
    /// its default value. Only response[0] is read.
    /// </summary>
    [System.Serializable]
    public class StepClass
    {
        public int status;
        public StepClassResponse[] response;
    }

    /// <summary>
    /// completedClass and continueClass are compared with 1 as flags. answersdb is a comma
    /// separated list of answer ids that CheckStep splits and trims.
    /// </summary>
    [System.Serializable]
    public class StepClassResponse
    {
        public int idstepclass;
        public int qtdeItens;
        public int actualExercise;
        public int actualItem;
        public int completedClass;
        public int continueClass;
        public string answersdb;

    }

    /// <summary>
    /// Each element of response becomes one step in general.etapa, and the array length becomes
    /// general.maxExercises.
    /// </summary>
    [System.Serializable]
    public class Etapas
    {
        public int status;
        public EtapasResponse[] response;
    }
    [System.Serializable]
    public class EtapasResponse
    {
        public int ordem;
        public int enabled;
        public int idexercises;
        public int idclassescontent;
        public int idclasses;
        public string description;
        public string type;
        public string acao;
        public string obs;

    }

    /// <summary>
    /// Each response element becomes one TypesClass.Questions entry. Its content becomes the
    /// entry's enunciado, and its idexercisequestions is used to fetch that entry's answers.
    /// </summary>
    [System.Serializable]
    public class Questions
    {
        public int status;
        public QuestionsResponse[] response;

    }
    [System.Serializable]
    public class QuestionsResponse
    {
        public int idexercisequestions;
        public string content;


    }
    [System.Serializable]
    public class InsertStepClass
    {
        public int status;
    }

    /// <summary>
    /// getExercise reads only response[0]; idexercisetype from it is passed on as actualType.
    /// </summary>
    [System.Serializable]
    public class Exercise
    {
        public int status;
        public ExerciseResponse[] response;
    }
    [System.Serializable]
    public class ExerciseResponse
    {
        public string description;

        public int idexercises;

        public int idexercisetype;
        public int hasmedia;
        public int enabled;
    }

    /// <summary>
    /// hasmedia arrives as a string and is compared with "1", while iscorrect is an int compared
    /// with 1.
    /// </summary>
    [System.Serializable]
    public class Answers
    {
        public int status;
        public AnswersResponse[] response;
    }

    [System.Serializable]
    public class AnswersResponse
    {
        public string hasmedia;
        public string content;
        public int iscorrect;
        public int idexerciseanswers;

    }
    public class BypassCertificate : CertificateHandler
    {
        protected override bool ValidateCertificate(byte[] certificateData)
        {
            //Simply return true no matter what
            return true;
        }
    }

    /// <summary>
    /// Shared by getVideo and getVideoConversation; publishid from the first element is what
    /// DownloadFile and SpawnVideo receive.
    /// </summary>
    [System.Serializable]
    public class video {
        public int status;
        public videoResponse[] response;
    }
    [System.Serializable]
    public class videoResponse {
        public int idmedia;
        public string description;
        public string publishid;
        public string type;
    }

    /// <summary>
    /// Only itens and idslides of the first element are used, passed to SpawnSlide.
    /// </summary>
    [System.Serializable]
    public class slide {
        public int status;
        public slideResponse[] response;
    }
    [System.Serializable]
    public class slideResponse {
        public int idslides;
        public int itens;
        public string title;
    }
    /// <summary>
    /// getAnimacao uses only response[0].idanimations, both for general.animes and for the video
    /// download.
    /// </summary>
    [System.Serializable]
    public class Animacao
    {
        public int status;
        public ResponseAnimacao[] response;
    }
    [System.Serializable]
    public class ResponseAnimacao {
        public int idanimations;
        public string description;
    }
    /// <summary>
    /// getExerciseAnime stores the whole response array in general.exercisesAnime.
    /// </summary>
    [System.Serializable]
    public class ExerciseAnime {
        public int status;
        public ResponseExerciseAnime[] response;
    }
    [System.Serializable]
    public class ResponseExerciseAnime {
        public int idanimationexercises;
        public int seconds;
        public int idconversationtree;
        public int idexercises;
        public int idzoechattime;
        public string description;
        public string type;
    }
    /// <summary>
    /// Both coroutines start at once. CheckStep spins until GetRouteCor sets gotRoute, so their
    /// start order does not matter. The token must already be in PlayerPrefs when this object
    /// wakes.
    /// </summary>
    private void Awake()
    {
        instance = this;
        // Replaces any serialized list, so indexes taken by DownloadFile start at zero.
        downloadLogs = new List<DownloadLogs>();
        token = PlayerPrefs.GetString("token");
        // If GeneralScript has not set its instance yet, general stays null here until CheckStep
        // reassigns it on a 200 reply.
        general = GeneralScript.instance;
        StartCoroutine(GetRouteCor());
        StartCoroutine(CheckStep());
    }
    /// <summary>
    /// Waits one frame, then polls ReadingFile.instance.canGo once per physics step. userType and
    /// route are read only after canGo is true, so if canGo never turns true, gotRoute stays false
    /// and CheckStep waits forever.
    /// </summary>
    public IEnumerator GetRouteCor() {
        yield return new WaitForEndOfFrame();
        while (!ReadingFile.instance.canGo) {
            yield return new WaitForFixedUpdate();
        }
        // With userType 1 the interface is swapped before gotRoute is set, so the swap happens
        // before CheckStep sends its request.
        if (ReadingFile.instance.userType == 1) {
            ChangeInterfaceToTeacher();
        }
        route = ReadingFile.route;
        yield return new WaitForEndOfFrame();
        gotRoute = true;
    }
    /// <summary>
    /// Moves the scene object named Canvas under a new empty holder scaled to 0.8. It then
    /// instantiates the CanvasTeacher and Canvas_Marca prefabs from Resources under that holder, so
    /// all three share the holder's scale. GameObject.Find sees only active objects, so a missing
    /// or inactive Canvas makes the reparenting throw.
    /// </summary>
    private void ChangeInterfaceToTeacher() {
        GameObject originalCanvas = GameObject.Find("Canvas");
        GameObject changeObject = new GameObject();
        originalCanvas.transform.parent = changeObject.transform;
        changeObject.transform.localScale = new Vector3(.8f, .8f, .8f);
        GameObject replaceCanvas = Instantiate(Resources.Load<GameObject>("Teacher/CanvasTeacher"), changeObject.transform);
        // Camera.main returns the first enabled camera tagged MainCamera.
        replaceCanvas.GetComponent<Canvas>().worldCamera = Camera.main;
        GameObject replaceMark = Instantiate(Resources.Load<GameObject>("Teacher/Canvas_Marca"), changeObject.transform);
        // A local scale of 1 under the 0.8 holder gives an effective scale of 0.8, the same as the
        // reparented Canvas.
        replaceMark.transform.localScale = new Vector3(1, 1, 1);
    }
    //Consultar StepClass e deixar dados no GeneralScript
    public IEnumerator CheckStep()
    {
        // Loops one frame at a time until GetRouteCor publishes route, so the URL below never uses
        // the initial value.
        while (!gotRoute)
        {
            yield return new WaitForEndOfFrame();
        }

        // Path segments are idmatricula, idClasses and idUnit in that order. lockClass and
        // launchNotes use idmatricula, idUnit, idClasses instead.
        string URI = route + "/api/classes/getStepClass/" + ReadingFile.idmatricula + "/" + GeneralScript.idClasses + "/" + ReadingFile.idUnit;

        using (UnityWebRequest www = UnityWebRequest.Get(URI))
        {
            // Request and wait for the desired page.
            www.downloadHandler = new DownloadHandlerBuffer();
            // Uri.EscapeUriString percent-encodes characters that a URI does not allow before the
            // token goes into the header.
            www.SetRequestHeader("token", Uri.EscapeUriString(token));
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                // On a failed request completed becomes 1, the same value as a class in progress,
                // and no progress fields are copied into updateStep.
                general.completed = 1;
                Debug.Log(www.error);

            }
            else
            {
                // A valid body without a status field parses with status 0 and takes the insert
                // branch.
                StepClass step = JsonUtility.FromJson<StepClass>(www.downloadHandler.text);

                if (step.status == 200)
                {
                    // From here on, general points at the GeneralScript component on this same
                    // GameObject, not at GeneralScript.instance.
                    general = GetComponent<GeneralScript>();
                    // completedClass 1 means the server already holds a finished class.
                    // minExercises starts at 0, completed becomes 2, and the server's answer
                    // string is kept aside to be resent unchanged.
                    if (step.response[0].completedClass == 1)
                    {
                        general.minExercises = 0;

                        updateStep.actualexercise = 0;
                        general.completed = 2;
                        dontlaunchAnswers = true;
                        answersPrevious = step.response[0].answersdb;
                    }
                    else
                    {
                        // Otherwise the class resumes from the saved exercise. For example,
                        // actualExercise 4 sets both minExercises and stepstarted to 4.
                        general.completed = 1;
                        general.minExercises = step.response[0].actualExercise;
                        general.stepstarted = step.response[0].actualExercise;
                        // continueClass 1 restores earlier answers. "12, 15" splits on ',' into
                        // "12" and " 15", and Trim yields "12" and "15", which matches the ", "
                        // joiner in updateStepClass. Without the flag, updateStep.answersdb keeps
                        // its current contents.
                        if (step.response[0].continueClass == 1 )
                        {
                            var splittedAnswers = step.response[0].answersdb.Split(',');
                            updateStep.answersdb.Clear();
                            for (int i = 0; i < splittedAnswers.Length; i++) {
                                updateStep.answersdb.Add(splittedAnswers[i].Trim());
                            }
                        }

                    }
                    // Runs only after completed and minExercises have been assigned in either
                    // branch.
                    general.SetSlider();
                    

                    // Copies the row id, completion flag and exercise index so the next
                    // updateStepClass PATCH targets this row. In both branches actualexercise ends
                    // as the server value.
                    updateStep.idstepclass = step.response[0].idstepclass;
                    updateStep.finishedclass = step.response[0].completedClass;
                    updateStep.actualexercise = step.response[0].actualExercise;

                    yield return new WaitForEndOfFrame();
                }
                else
                {
                    // Non-200 means no step row exists for this user, class and unit.
                    // insertStepClass creates one and, on success, runs CheckStep again to read
                    // it.
                    general.completed = 1;
                    yield return StartCoroutine(insertStepClass());
                }
            }
        }
    }

    /// <summary>
    /// Only records the index in updateStep; nothing is sent until updateStepClass runs.
    /// </summary>
    public void changeActualExercises(int i)
    {
        updateStep.actualexercise = i;

    }

    public IEnumerator insertStepClass()
    {
        // For userType above 0 no row is inserted, so CheckStep finishes with completed 1 and
        // updateStep keeps its defaults.
        if (ReadingFile.instance.userType > 0) { yield break; }
        WWWForm form = new WWWForm();
        form.AddField("idusers", ReadingFile.idmatricula);
        form.AddField("idclasses", GeneralScript.idClasses);
        form.AddField("idunits", ReadingFile.idUnit);

        string URI = route + "/api/classes/insertStepClass";

        using (UnityWebRequest www = UnityWebRequest.Post(URI, form))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(token));


            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {

                Debug.Log(www.error);
            }
            else
            {
                //Aqui a gravação Functiona
                string response = www.downloadHandler.text;
                Debug.Log(response);
                InsertStepClass json = JsonUtility.FromJson<InsertStepClass>(response);
                // On status 200 the new row is read back by running CheckStep to its end before
                // this coroutine finishes.
                if (json.status == 200)
                {
                    yield return CheckStep();
                }
            }

        }
    }

    //Obter a quantidade de exercicios do progresso da zoe
    public IEnumerator getEtapas()
    {
        // Waits one physics step first, which also spaces out the retries below.
        yield return new WaitForFixedUpdate();

        string URI = route + "/api/classescontent/getClassescontent/" + GeneralScript.idClasses;

        using (UnityWebRequest www = UnityWebRequest.Get(URI))
        {
            // Request and wait for the desired page.
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(token));

            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                string response = www.downloadHandler.text;

                // An empty body starts a fresh getEtapas and lets this one end, so anything
                // waiting on this coroutine resumes before the retry finishes. It repeats for as
                // long as the body comes back empty.
                if (response == "")
                {
                    StartCoroutine(getEtapas());
                }
                else
                {
                    Etapas json = JsonUtility.FromJson<Etapas>(response);
                    if (json.status == 200)
                    {
                        // This local reads GeneralScript.instance rather than the field, so it can
                        // differ from the component CheckStep stored.
                        GeneralScript general = GeneralScript.instance;
                        general.etapa = json.response;
                        // For example, seven steps give maxExercises 7. stepsReady is set last,
                        // after etapa, maxExercises and api are in place.
                        general.maxExercises = json.response.Length;
                        general.api = this;
                        general.stepsReady = true;
                    }
                }
            }
        }
    }

    //Obter as informações basicas do exercicio (nome, tipo e etc...)
    public IEnumerator getExercise(int idexercicio, bool inAnime, AnimeControl anime = null)
    {
        // Chains this request with getQuestion and one getAnswers per question, each awaited, so
        // createquestion is complete before it is handed off. With inAnime true, anime must be
        // non-null, and the results go to it instead of general.
        string URI = route + "/api/exercises/getExercise2/" + idexercicio.ToString();

        using (UnityWebRequest www = UnityWebRequest.Get(URI))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(token));

            yield return www.SendWebRequest();

            // A failed request is not logged, and nothing is spawned.
            if (!www.isNetworkError && !www.isHttpError)
            {
                //Obtém as informações
                string response = www.downloadHandler.text;
                Exercise Exercicio = JsonUtility.FromJson<Exercise>(response);
                yield return StartCoroutine(getQuestion(Exercicio));
                if (!inAnime)
                {
                    general.questions = createquestion;
                    general.actualType = Exercicio.response[0].idexercisetype;
                    general.SpawnNextExercise();
                } else {
                    anime.questions = createquestion;
                    anime.actualType = Exercicio.response[0].idexercisetype;
                    anime.SpawnExercise();
                }
            }
        }
    }

    //Recebe as informações da pergunta do exercicio
    public IEnumerator getQuestion(Exercise Exercicio)
    {
        // Questions are loaded one after another. Each entry is added before its getAnswers runs,
        // because getAnswers writes into createquestion by index.
        string URI = route + "/api/questions/getQuestion/" + Exercicio.response[0].idexercises.ToString();

        using (UnityWebRequest www = UnityWebRequest.Get(URI))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(token));

            yield return www.SendWebRequest();

            if (!www.isNetworkError && !www.isHttpError)
            {
                string response = www.downloadHandler.text;
                Questions question = JsonUtility.FromJson<Questions>(response);
                // The list is replaced before status is checked, so a non-200 reply leaves an
                // empty list that getExercise still hands off. A failed request leaves the
                // previous list in place.
                createquestion = new List<TypesClass.Questions>();
                if (question.status == 200)
                {
                    for (int i = 0; i < question.response.Length; i++)
                    {
                        createquestion.Add(new TypesClass.Questions());
                        createquestion[createquestion.Count - 1].enunciado = question.response[i].content;
                        yield return StartCoroutine(getAnswers(question.response[i].idexercisequestions, createquestion.Count - 1));   
                        // i equals Count - 1 here because the list started empty and grows by one
                        // per pass.
                        createquestion[i].answeredRight = false;
                    }  
                }
            }
        }
    }

    //Obtém as informações das questões
    public IEnumerator getAnswers(int idexercicio, int indexCreate)
    {
        // The id passed in is a question id (idexercisequestions from getQuestion), used to fetch
        // that question's answers.
        string URI = route + "/api/answers/getAnswers/" + idexercicio.ToString();

        using (UnityWebRequest www = UnityWebRequest.Get(URI))
        {
            // Request and wait for the desired page.
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(token));

            yield return www.SendWebRequest();

            if (!www.isNetworkError && !www.isHttpError)
            {
                string response = www.downloadHandler.text;
                Answers answer = JsonUtility.FromJson<Answers>(response);
                // hasmedia can become true only through the first answer; later media answers
                // record photo ids without changing it.
                createquestion[indexCreate].hasmedia = false;

                // Each answer fills one slot: content goes to opN, a media answer stores its id as
                // the string photoIdN, and a text answer stores it as answeridN. Slots 2 to 4 are
                // filled only when the reply has that many answers.
                createquestion[indexCreate].op1 = answer.response[0].content;
                if (answer.response[0].hasmedia == "1")
                {
                    createquestion[indexCreate].photoId1 = answer.response[0].idexerciseanswers.ToString();
                    createquestion[indexCreate].hasmedia = true;
                }else {
                    createquestion[indexCreate].answerid1 = answer.response[0].idexerciseanswers;
                }

                if (answer.response.Length > 1)
                {
                    createquestion[indexCreate].op2 = answer.response[1].content;
                    if (answer.response[1].hasmedia == "1")
                    {
                        createquestion[indexCreate].photoId2 = answer.response[1].idexerciseanswers.ToString();
                    }else {
                        createquestion[indexCreate].answerid2 = answer.response[1].idexerciseanswers;
                    }
                }

                if (answer.response.Length > 2)
                {
                    createquestion[indexCreate].op3 = answer.response[2].content;
                    if (answer.response[2].hasmedia == "1")
                    {
                        createquestion[indexCreate].photoId3 = answer.response[2].idexerciseanswers.ToString();
                    }else {
                        createquestion[indexCreate].answerid3 = answer.response[2].idexerciseanswers;
                    }
                    
                }

                if (answer.response.Length > 3)
                {
                    createquestion[indexCreate].op4 = answer.response[3].content;
                    if (answer.response[3].hasmedia == "1")
                    {
                        createquestion[indexCreate].photoId4 = answer.response[3].idexerciseanswers.ToString();
                    }else {
                        createquestion[indexCreate].answerid4 = answer.response[3].idexerciseanswers;
                    }
                }

                // rightQuestion is the 1-based position of the last answer with iscorrect 1;
                // correct answers at indexes 0 and 2 give 3. With none correct it keeps its
                // previous value, and a fifth answer can give 5 even though it has no op slot.
                for (int i = 0; i < answer.response.Length; i++)
                {
                    if (answer.response[i].iscorrect == 1)
                    {
                        createquestion[indexCreate].rightQuestion = i + 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// With setLink true, the publish id goes to general.downloadingVideo and DownloadFile starts
    /// without being awaited. With false, the media id and publish id go to general.SpawnVideo
    /// instead.
    /// </summary>
    public IEnumerator getVideo(int idVideo, bool setLink)
    {
        string URI = route + "/api/videos/getMedia/" + idVideo.ToString();

        using (UnityWebRequest www = UnityWebRequest.Get(URI))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(token));
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError(www.error);
            }
            else
            {
                string response = www.downloadHandler.text;
                video json = JsonUtility.FromJson<video>(response);
                if (json.status == 200)
                {
                    if (setLink)
                    {
                        general.downloadingVideo = json.response[0].publishid;
                        StartCoroutine(DownloadFile(json.response[0].publishid, idVideo)); // Chamado aqui para download ao abrir o exercicio
                    }
                    else
                    {
                        StartCoroutine(general.SpawnVideo(json.response[0].idmedia, json.response[0].publishid));
                    }
                }
            }
        }
    }

    public IEnumerator getBackVideo(string publishId)
    {
        // Sends the publish id to the backVideo endpoint and only logs failures; the response body
        // is not read.
        string URI = route + "/api/videos/backVideo/" + publishId;
        using (UnityWebRequest www = UnityWebRequest.Get(URI))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(token));
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError(www.error);
            }
        }
    }

    public IEnumerator getSlide(int id)
    {
        string URI = route + "/api/slides/getSlide/" + id.ToString();

        using (UnityWebRequest www = UnityWebRequest.Get(URI))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(token));
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError(www.error);
            }
            else
            {
                string response = www.downloadHandler.text;
                slide json = JsonUtility.FromJson<slide>(response);
                if (json.status == 200)
                {
                    // Passes the first element's item count and slide id to SpawnSlide; other
                    // elements are ignored.
                    GeneralScript.instance.SpawnSlide(json.response[0].itens, json.response[0].idslides);
                }
            }
        }
    }

    public IEnumerator getListenRepeat(int id)
    {
        string URI = route + "/api/listenrepeat/getLRDetails/" + id.ToString();

        using (UnityWebRequest www = UnityWebRequest.Get(URI))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(token));
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError(www.error);
            }
            else
            {
                string response = www.downloadHandler.text;
                listenRepeat json = JsonUtility.FromJson<listenRepeat>(response);
                if (json.status == 200)
                {
                    // The whole payload goes into the static field, but only the first element's
                    // id is passed to SpawnLR.
                    listen_repeat = json;
                    GeneralScript.instance.SpawnLR(json.response[0].idzoelistenrepeat);
                }
            }
        }
    }
    public IEnumerator lockClass()
    {
        // Only for userType 0 or below. It is reached from updateStepClass when a finished class
        // has general.completed equal to 2.
        if (ReadingFile.instance.userType > 0) { yield break; }
        string URI = route + "/api/lockClass/" + ReadingFile.idmatricula + "/" + ReadingFile.idUnit + "/" + GeneralScript.idClasses;

        using (UnityWebRequest www = UnityWebRequest.Get(URI))
        {
            www.method = "GET";
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(token));

            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError(www.error);
            }
            else
            {
                Debug.Log("LockClass Successful");
            }
        }
    }
    /// <summary>
    /// Progress that CheckStep fills and updateStepClass sends. It is public so other scripts can
    /// set its fields between the two.
    /// </summary>
    public StepClassToUpdate updateStep = new StepClassToUpdate();
    
    /// <summary>
    /// CheckStep does not copy continueClass or notegame from the server, so they stay 0 unless
    /// assigned elsewhere.
    /// </summary>
    [Serializable]
    public class StepClassToUpdate
    {
        public int idstepclass;
        public int actualexercise;
        public int notegame;
        public int finishedclass;
        public int continueClass;
        /// <summary>
        /// Answer ids as strings, in order. They are joined with ", " for the PATCH and posted one
        /// by one by launchAnswer.
        /// </summary>
        public List<string> answersdb = new List<string>();
    }

    public IEnumerator updateStepClass()
    {
        // For userType above 0 nothing is sent, but doneLaunchingnotes is still set, as at the end
        // of a normal run.
        if (ReadingFile.instance.userType > 0) { general.doneLaunchingnotes = true; yield break; }
        string URI = route + "/api/classes/updateStepClass";

        // UnityWebRequest.Post builds a form body, and the method is switched to PATCH below, so
        // these fields travel as a form-encoded PATCH. Several fields are sent as constant 0 or 1.
        var form = new WWWForm();
        form.AddField("idstepclass", updateStep.idstepclass);
        form.AddField("idusers", ReadingFile.idmatricula);
        form.AddField("idclasses", GeneralScript.idClasses);
        form.AddField("actualClass", 0);
        form.AddField("actualExercise", updateStep.actualexercise);
        form.AddField("actualAnswer", 0);
        form.AddField("actualItem", 0);
        form.AddField("continueClass", updateStep.continueClass);
        form.AddField("completedClass", updateStep.finishedclass);
        form.AddField("note", 0);
        form.AddField("notification", 0);
        form.AddField("idunits", ReadingFile.idUnit);
        form.AddField("notegame", updateStep.notegame);
        form.AddField("homework", 1);
        // datefinal is six days after dateinicial. Both use DateTime.ToString, so their format
        // follows the device's current culture.
        form.AddField("datefinal", DateTime.Now.AddDays(6).ToString());
        form.AddField("dateinicial", DateTime.Now.ToString());

        string generatedanswers = "";

        if (dontlaunchAnswers)//caso isso seja verdadeiro usar os IDS atuais das respostas (recebidas do banco)
        {
            form.AddField("answersdb", answersPrevious);
        }
        else
        {
            

            // Joins with ", ", so ["12","15","20"] becomes "12, 15, 20". An empty list sends an
            // empty string.
            for (int i = 0; i < updateStep.answersdb.Count; i++)
            {
                if (i == 0)
                {
                    generatedanswers += updateStep.answersdb[i];
                } else {
                    generatedanswers += ", " + updateStep.answersdb[i];
                }
                
            }
            form.AddField("answersdb", generatedanswers);
        }

        using (UnityWebRequest www = UnityWebRequest.Post(URI, form))
        {
            // Changing the method after Post keeps the form upload handler, so the body still goes
            // out with the PATCH.
            www.method = "PATCH";
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(token));
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError(www.error);
            }
            else {
                // Answers, notes and the lock are sent, in that order and each awaited, only when
                // the class is finished and its answers were not carried over from the server. A
                // failed PATCH skips all of them.
                if (!dontlaunchAnswers && updateStep.finishedclass == 1)
                {
                    yield return StartCoroutine(launchAnswer(generatedanswers));
                    yield return StartCoroutine(launchNotes());

                    if (general.completed == 2)
                    {
                        yield return StartCoroutine(lockClass());
                    }
                }
            }
        }
        // Set whether the PATCH succeeded or failed, so it marks that the attempt is over, not
        // that it worked.
        general.doneLaunchingnotes = true;
    }

    IEnumerator launchNotes()
    {
        if (ReadingFile.instance.userType > 0) { yield break;}
        // Same path order as lockClass. The reply is only logged.
        string URI = route + "/api/app/isLastClass/" + ReadingFile.idmatricula + "/" + ReadingFile.idUnit + "/" + GeneralScript.idClasses;

        

        using (UnityWebRequest www = UnityWebRequest.Get(URI))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(token));
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError(www.error);
            }
            else
            {
                Debug.Log(www.downloadHandler.text);
            }

        }
    }

    public IEnumerator launchGames(int note, int idgames)
    {
        // Posts one game score. It is skipped for userType above 0 and for a class the server
        // already reported as completed.
        if (ReadingFile.instance.userType > 0) { yield break; }

        if (dontlaunchAnswers) {
            yield break;
        }
        string URI = route + "/api/classes/insertZoeUserGames";

        var form = new WWWForm();
        form.AddField("idgames", idgames);
        form.AddField("idusers", ReadingFile.idmatricula);
        form.AddField("idunits", ReadingFile.idUnit);
        form.AddField("idclasses", GeneralScript.idClasses);
        form.AddField("note", note);

        using (UnityWebRequest www = UnityWebRequest.Post(URI, form))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(token));
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError(www.error);
            }
            else
            {
                Debug.Log(www.downloadHandler.text);
            }
        }
    }

    private IEnumerator launchAnswer(string answersComputed)
    {
        if (ReadingFile.instance.userType > 0) { yield break;}
        if (dontlaunchAnswers) {
            yield break;
        }
        string URI = route + "/api/answers/insertuseranswer";
        // One POST per entry, sent one after another. A failed post is logged and the loop goes
        // on, so some answers can be stored while others are not.
        for (int i = 0; i < updateStep.answersdb.Count; i++) {
            
            var form = new WWWForm();
            form.AddField("idusers", ReadingFile.idmatricula);
            form.AddField("idexerciseanswers", updateStep.answersdb[i]);
            // ToShortDateString follows the device culture, so the date format can vary between
            // devices.
            form.AddField("date_answered", DateTime.Now.ToShortDateString());
            form.AddField("fixed", 1);
            form.AddField("idclasses", GeneralScript.idClasses);
            form.AddField("idunits", ReadingFile.idUnit);
            using (UnityWebRequest www = UnityWebRequest.Post(URI, form))
            {
                www.downloadHandler = new DownloadHandlerBuffer();
                www.SetRequestHeader("token", Uri.EscapeUriString(token));
                yield return www.SendWebRequest();

                if (www.isNetworkError || www.isHttpError)
                {
                    Debug.LogError(www.error);
                }
                else
                {
                    Debug.LogWarning(www.downloadHandler.text);
                }
            }
        }
        
    }

    public IEnumerator getBackgroundVideo(int idcharactersBackground, string nameCaller)
    {
        // Always replaces the local file. The path registered below is added whether or not this
        // download wrote anything.
        yield return StartCoroutine(DownloadResource("/backgrounds/" + idcharactersBackground + ".m4v", "videoFile" + nameCaller + ".mp4", true));
        // Must match the file name given to DownloadResource above, which saves under
        // persistentDataPath.
        string localDownPath = Application.persistentDataPath + "/videoFile" + nameCaller + ".mp4";
        ChConversations_Controller.VideoCv v = new ChConversations_Controller.VideoCv();
        v.nameCaller = nameCaller;
        v.path = localDownPath;
        ChConversations_Controller.instance.videos.Add(v);
    }

    public IEnumerator getVideoConversation(int idmedia)
    {
        string URI = route + "/api/videos/getMedia/" + idmedia;

        using (UnityWebRequest www = UnityWebRequest.Get(URI))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(token));
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError(www.error);
            }
            else
            {
                video json = JsonUtility.FromJson<video>(www.downloadHandler.text); //vídeo
                if (json.status == 200)
                {
                    // Awaits DownloadFile, which returns once the log entry for this publish id is
                    // marked done. It then registers videoFile_<idmedia>.mp4 with the media id as
                    // nameCaller.
                    yield return StartCoroutine(DownloadFile(json.response[0].publishid, idmedia));
                    string localDownPath = Application.persistentDataPath + "/videoFile_" + idmedia + ".mp4";
                    ChConversations_Controller.VideoCv v = new ChConversations_Controller.VideoCv();
                    v.nameCaller = idmedia.ToString();
                    v.path = localDownPath;
                    ChConversations_Controller.instance.videos.Add(v);
                }
            }
        }
    }

    /// <summary>
    /// Appended to both the remote and the local audio names in DownloadCharConvResources.
    /// </summary>
    string AudioExt = ".mp3";
    private string CharacterExt = ".png";

    /// <summary>
    /// Fetches from ReadingFile.iploc rather than route and saves under persistentDataPath with the
    /// given name. With Replace false, an existing file is kept and no request is made. Otherwise
    /// the old file is deleted and the new bytes written, but only when the request had no error,
    /// so a failure leaves any earlier file untouched.
    /// </summary>
    public IEnumerator DownloadResource(string filepath, string name, bool Replace = true)
    {
        bool gotToFile = true;
        string URI = "http://" + ReadingFile.iploc + "/zoeGamesResources/" + filepath;
        string savepath = Application.persistentDataPath + "/" + name;

        // The non-short-circuit & evaluates both sides; the result is the same as with &&.
        if (File.Exists(savepath) & Replace == false) {
            gotToFile = false;
        }
        if (gotToFile == true)
        {
            var www = new WWW(URI);
            // Yielding a WWW suspends the coroutine until the download finishes or fails.
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                if (File.Exists(savepath))
                {
                    File.Delete(savepath);
                }
                File.WriteAllBytes(savepath, www.bytes);
            }
            yield return new WaitForEndOfFrame();
            yield break;
        }
    }

    public IEnumerator getAnimacao(int idanimations) {
        string URI = route + "/api/animations/getAnimation/" + idanimations;

        using (UnityWebRequest www = UnityWebRequest.Get(URI))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(token));
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError(www.error);
            }
            else
            {
                string response = www.downloadHandler.text;
                Animacao anime = JsonUtility.FromJson<Animacao>(response);
                if (anime.status == 200)
                {
                    yield return new WaitForEndOfFrame();

                    // The id is added to general.animes before its video is fetched, so it is
                    // listed even if getVideoAnime fails.
                    general.animes.Add(anime.response[0].idanimations);
                    yield return StartCoroutine(getVideoAnime(anime.response[0].idanimations));
                }
            }
        }
    }

    public IEnumerator getExerciseAnime(int idanimations) {
        string URI = route + "/api/animations/getAnimationExercises/" + idanimations;

        using (UnityWebRequest www = UnityWebRequest.Get(URI))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(token));
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError(www.error);
            }
            else
            {
                string response = www.downloadHandler.text;
                ExerciseAnime anime = JsonUtility.FromJson<ExerciseAnime>(response);
                if (anime.status == 200)
                {

                    // Replaces the whole array on each 200 reply.
                    general.exercisesAnime = anime.response; 
                }
            }
        }
    }
    public IEnumerator getVideoAnime(int idanimations)
    {
        string URI = route + "/api/animations/backAnimation/" + idanimations;
        using (UnityWebRequest www = UnityWebRequest.Get(URI))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", Uri.EscapeUriString(token));
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError(www.error);
            }
            else
            {
                // Writes the raw body to anime_<id>.mp4, replacing any file there. The body is not
                // checked for a status field.
                File.WriteAllBytes(Application.persistentDataPath + "/anime_" + idanimations + ".mp4", www.downloadHandler.data);
            }
        }
    }


    /// <summary>
    /// On 200 this replaces ListaConversacao with a new list. On a failure or another status, the
    /// previous list stays.
    /// </summary>
    public IEnumerator GetConversationDetails(int idCharactersConversation)
    {
        string URI = route + "/api/characters/getCharConvDetails/" + idCharactersConversation;
        using (UnityWebRequest www = UnityWebRequest.Get(URI))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            // Reads the token from PlayerPrefs on each call instead of using the cached field.
            www.SetRequestHeader("token", System.Uri.EscapeUriString(PlayerPrefs.GetString("token")));

            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError("Erro de Conexão");
            }
            else
            {
                ChConversations_Controller.ConversationResponse response = JsonUtility.FromJson<ChConversations_Controller.ConversationResponse>(www.downloadHandler.text);
                if (response.status == 200)
                {
                    ListaConversacao = new List<ChConversations_Controller.ConversationModel>();
                    ListaConversacao.AddRange(response.response);
                }
            }
        }

    }
    public IEnumerator GetAllFeelings()
    {
        string URI = route+ "/api/characters/getAllFeelings";
        using (UnityWebRequest www = UnityWebRequest.Get(URI))
        {        
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("token", System.Uri.EscapeUriString(PlayerPrefs.GetString("token")));

            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError("Erro de Conexão");
            }
            else
            {
                ChConversations_Controller.FeelingsResponse response = JsonUtility.FromJson<ChConversations_Controller.FeelingsResponse>(www.downloadHandler.text);
                if (response.status == 200)
                {
                    // Takes the response array as is, replacing the earlier value on each 200.
                    ListaFeelings = response.response;
                }
            }
        }

    }
    /// <summary>
    /// Must follow a successful GetConversationDetails with at least one entry, because the
    /// background comes from the first entry. Downloads run strictly one after another: the
    /// background, then all audio files, then the balloons, then the transitions.
    /// </summary>
    public IEnumerator DownloadCharConvResources()
    {
        string localDownPathFundo = "fundo";

        string extensaoFundo = ListaConversacao[0].backgroundExt;

        // The background is saved as "fundo" plus its extension, overwriting the one from the
        // previous conversation.
        yield return StartCoroutine(DownloadResource("backgrounds/" + ListaConversacao[0].idcharactersBackground + extensaoFundo, localDownPathFundo + extensaoFundo, true));

        for (int i = 0; i < ListaConversacao.Count; i++)
        {
            string extensaoAudio = AudioExt;
            string localDownPathAudio = "FileAudio_"+i+ extensaoAudio;
            // Audio names use the list position. Entry 2 with idcharactersConversation 7 fetches
            // "audios/7_2.mp3" and saves it as FileAudio_2.mp3, overwriting whatever an earlier
            // conversation left in that slot.
            yield return StartCoroutine(DownloadResource("audios/" + ListaConversacao[i].idcharactersConversation + "_"+i + extensaoAudio, localDownPathAudio, true));
        }
        for (int i = 0; i < ListaConversacao.Count; i++)
        {
            string extensaoBaloon = ListaConversacao[i].baloonExt;
            string localDownPathBaloon = "FileImage_Bl-" + ListaConversacao[i].idcharactersBaloons + extensaoBaloon;
            // Balloons are named by their own id and fetched with Replace false, so a balloon
            // already on disk is reused instead of being downloaded again.
            yield return StartCoroutine(DownloadResource("baloons/" + ListaConversacao[i].idcharactersBaloons + extensaoBaloon, localDownPathBaloon, false));
        }

        for (int i = 0; i < ListaConversacao.Count; i++)
        {
            //coisas do transition video
            string extensaoTransitionVideo = ListaConversacao[i].transitionExt;
            string videoTransitionPath = "transitions/" + ListaConversacao[i].idcharactersTransitions + extensaoTransitionVideo;
            string localDownPathTransition = "Ts-" + ListaConversacao[i].idcharactersTransitions;

            // Transition id 5 with extension .mp4 is saved as videoFileTs-5.mp4 and is always
            // replaced.
            yield return StartCoroutine(DownloadResource(videoTransitionPath, "videoFile" + localDownPathTransition + extensaoTransitionVideo, true));
        }
    }
    IEnumerator ActuallyDownloadFile(string publishid, int idmedia, int indexLog)
    {
        publishid = publishid.Replace("/videos/", "");
        publishid = publishid.Replace("/video/", "");
        Debug.Log("DOWNLOAD VIDEO");
        // Marking the entry at indexLog is what lets the polling loop in DownloadFile end.
        downloadLogs[indexLog].state = true;
        yield break;
    }

    /// <summary>
    /// Scans every entry. When the same publish id was logged more than once, the last entry's
    /// state wins; an unknown id gives false.
    /// </summary>
    public bool hasDownloadedVideo(string publishID) {
        bool state = false;
        foreach (DownloadLogs log in downloadLogs) {
            if (log.name == publishID) {
                state = log.state;
            }
        }
        return state;
    }
    /// <summary>
    /// Adds a log entry, starts ActuallyDownloadFile, then polls each frame until the entry for
    /// publishid reads true. Once the summed frame time passes 10 seconds, it sets weakConnection
    /// and calls CheckLoadScreenNConnection on every further frame until done.
    /// </summary>
    public IEnumerator DownloadFile(string publishid, int idmedia)
    {
        DownloadLogs nLog = new DownloadLogs();
        nLog.name = publishid;
        nLog.state = false;
        downloadLogs.Add(nLog);
        // The index is captured right after Add, because ActuallyDownloadFile updates the entry by
        // index, not by name.
        int indexLog = downloadLogs.Count-1;
        StartCoroutine(ActuallyDownloadFile(publishid, idmedia, indexLog));
        float time = 0;
        while (hasDownloadedVideo(publishid) == false) {
            time += Time.deltaTime;
            if (time > 10 && hasDownloadedVideo(publishid) == false)
            {
                general.weakConnection = true;
                general.CheckLoadScreenNConnection();
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Parsed by getListenRepeat and kept in the static listen_repeat field; only
    /// response[0].idzoelistenrepeat is read there.
    /// </summary>
    [System.Serializable]
    [SerializeField]
    public class listenRepeat {
        public int status;
        public listenRepeatResponse[] response;
    }

    [System.Serializable] 
    public class listenRepeatResponse {
        public int idzoelistenrepeat;
        public int ordem;
        public int hasmedia;
        public int idzoelistenrepeatphrases;
        public string description;
        public string phrase;
    }
}
