/*
 * Plays a lesson video from local storage and pauses it at cue times to show a quiz or a
 * conversation overlay, resuming once the overlay is dismissed. secondStart waits for the file and
 * prepares it, and setvideoTime then launches checkExercises and checkEnd. checkExercises and
 * DestroyQuestion share the doneQuestion flag as a handshake: the coroutine pauses at a cue and
 * waits until DestroyQuestion sets the flag. The Animator's "Question" integer moves from 1 when
 * an overlay spawns, to 2 in endQuestion or endConversation, and back to 0 in DestroyQuestion.
 */
using Assets.Scripts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

public class AnimeControl : MonoBehaviour
{
    /// <summary>
    /// SpawnExercise reads questions[0] for types 1 and 5 and every entry for type 4, so this list
    /// must be filled before it runs.
    /// </summary>
    public List<TypesClass.Questions> questions = new List<TypesClass.Questions>(); 
    VideoPlayer video;
    public Slider videoTime;

    public Sprite pause;
    public Sprite unpause;
    /// <summary>
    /// Assigned at the end of secondStart as the second Image found among this object's children.
    /// </summary>
    Image buttonPause;

    public RectTransform transformBase;
    Animator thisAnime;
    ApiClass.ResponseExerciseAnime[] exercises;
    /// <summary>
    /// Set by DestroyQuestion and cleared by checkExercises before it resumes playback.
    /// </summary>
    bool doneQuestion;
    public int actualType;
    /// <summary>
    /// Index of the current cue, set by checkExercises; SpawnExercise type 4 increments it, but the
    /// next cue overwrites it with its loop index.
    /// </summary>
    int actualExercise;

    public Transform effectTrans;
    /// <summary>
    /// Becomes true from EndReached or from the position test in checkEnd.
    /// </summary>
    public bool endVideo;
    
    public void destroyEffect()
    {
        Destroy(effectTrans.gameObject);
        effectTrans = null;
    }
    /// <summary>
    /// Must run as a coroutine, because it polls every 0.5 s of real time until the file exists and
    /// never gives up. For id 7 the path is persistentDataPath + "/anime_7.mp4".
    /// </summary>
    public IEnumerator secondStart(int idanimations, ApiClass.ResponseExerciseAnime[] getexercises)
    {
        exercises = getexercises;
        thisAnime = GetComponent<Animator>();
        
        video = GetComponent<VideoPlayer>();
        video.targetCamera = Camera.main;
        bool foundVideo = false;
        string path = Application.persistentDataPath + "/anime_" + idanimations + ".mp4";
        Debug.Log(path);
        while (!foundVideo)
        {
            if (File.Exists(path))
            {
                video.url = "file://" + path;
                foundVideo = true;
            }
            else
            {
                
                yield return new WaitForSecondsRealtime(0.5f);
            }

        }

        // Prepare is asynchronous, so setvideoTime polls isPrepared before playing.
        video.Prepare();
        StartCoroutine(setvideoTime());
        buttonPause = GetComponentsInChildren<Image>()[1];
        // The third child of the first child; SpawnExercise parents quiz prefabs here, and
        // destroyEffect nulls it.
        effectTrans = transform.GetChild(0).GetChild(2);
    }

    IEnumerator checkPause()
    {
        while (true)
        {
            if (video.isPlaying)
            {
                buttonPause.sprite = pause;
            }
            else
            {
                buttonPause.sprite = unpause;
            }
            yield return new WaitForSecondsRealtime(0.25f);
        }
    }

    IEnumerator setvideoTime()
    {
        while (!video.isPrepared)
        {
            yield return new WaitForFixedUpdate();
        }
        StartCoroutine(checkExercises());
        var AnimeIntro = transform.GetChild(0).childCount;
        // Once the video is ready, removes the last child of the first child, the intro object
        // shown while loading.
        Destroy(transform.GetChild(0).GetChild(AnimeIntro - 1).gameObject);
        video.Play();
        StartCoroutine(checkEnd());
    }

    /// <summary>
    /// Cues fire in array order and are not sorted by seconds. If cue 0 is at 30 s and cue 1 at 10
    /// s, cue 1 fires as soon as cue 0 is dismissed, because video.time is already past 10.
    /// </summary>
    IEnumerator checkExercises()
    {
        List<ApiClass.ResponseExerciseAnime> ordered = new List<ApiClass.ResponseExerciseAnime>();

        for (int i = 0; i < exercises.Length; i++)
        {
            ordered.Add(exercises[i]);
        }

        int nbrRepeat = ordered.Count();

        for (int i = 0; i < nbrRepeat; i++)
        {
            while (video.time < ordered[i].seconds)
            {
                yield return new WaitForFixedUpdate();
            }
            actualExercise = i;
            instantiateexercise(ordered[i]);
            // The overlay is spawned first and the video paused right after, so playback stops at
            // the cue time.
            video.Pause();
            // Any type string not handled in instantiateexercise spawns nothing, but the wait here
            // still lasts until DestroyQuestion runs.
            while (!doneQuestion)
            {
                yield return new WaitForEndOfFrame();
            }

            doneQuestion = false;
            video.Play();
        }
    }

    void instantiateexercise(ApiClass.ResponseExerciseAnime exerciseAnime)
    {
        switch (exerciseAnime.type)
        {
            case "Conversação":
                StartCoroutine(SpawnConversationFace(exerciseAnime.idconversationtree));
                break;
            case "Exercício":
                ApiClass instance = GeneralScript.instance.api;
                StartCoroutine(instance.getExercise(exerciseAnime.idexercises, true, this));
                break;
            case "ChatTime":
                StartCoroutine(SpawnConversationFace(exerciseAnime.idzoechattime));
                break;
        }
    }

    /// <summary>
    /// Types 1 and 5 show a quiz, 2 and 3 do nothing, and 4 opens a chat listing every question
    /// statement of the cue's exercise.
    /// </summary>
    public void SpawnExercise()
    {
        switch (actualType)
        {
            case 5:
            case 1:
                GameObject BlankPrefab = Instantiate(Resources.Load<GameObject>("Class/Anime/QuestionAnime"), effectTrans);
                var script = BlankPrefab.GetComponent<QuestionsController>();
                script.inAnime = true;
                GeneralScript instance = GeneralScript.instance;
                // Picks a random entry of GeneralScript.colorsGroups to color the quiz.
                int index = UnityEngine.Random.Range(0, instance.colorsGroups.Count);
                script.create(instance.colorsGroups[index], questions[0],actualExercise,true);
                AnimeObject(BlankPrefab);
                break;
            case 2:
            case 3:
                break;
            case 4:
                GeneralScript general = GeneralScript.instance;
                GameObject FacePrefab = Instantiate(Resources.Load<GameObject>("Class/FaceMitsuku"), transform);
                var scriptFace = FacePrefab.GetComponent<Conversation>();

                scriptFace.CorpoRequisicao.ChatTimeID = 0;
                // The class id comes from the stage entry indexed by GeneralScript.minExercises.
                scriptFace.CorpoRequisicao.IDAula = general.etapa[general.minExercises].idclasses;
                scriptFace.CorpoRequisicao.IDExercicio = exercises[actualExercise].idexercises;
                scriptFace.exercisePhrase.Clear();
                for (int i = 0; i < questions.Count; i++)
                {
                    scriptFace.exercisePhrase.Add(questions[i].enunciado);
                }
                
                scriptFace.inAnime = true;
                scriptFace.fakeStart(true, true,true);
                AnimeObject(FacePrefab, true);
                actualExercise++;

                break;

        }
        
    }

    IEnumerator SpawnConversationFace(int conversationtree)
    {
        GeneralScript general = GeneralScript.instance;
        GameObject FacePrefab = Instantiate(Resources.Load<GameObject>("Class/FaceMitsuku"), transform);
        var script = FacePrefab.GetComponent<Conversation>();
        script.conversationtree = conversationtree;

        script.CorpoRequisicao.ChatTimeID = conversationtree;
        script.CorpoRequisicao.IDAula = general.etapa[general.minExercises].idclasses;
        
        script.inAnime = true;
        script.fakeStart(true, false,false);
        AnimeObject(FacePrefab,true);
        yield break;
    }

    /// <summary>
    /// The fixed name lets DestroyQuestion locate the overlay through GameObject.Find. Rebind
    /// resets the Animator before "Face" selects the face or quiz layout and "Question" is set to
    /// 1.
    /// </summary>
    void AnimeObject(GameObject obj, bool face = false)
    {
        obj.name = "actualQuestion";
        thisAnime.Rebind();
        thisAnime.SetBool("Face", face);
        thisAnime.SetInteger("Question", 1);
    }

    public void endQuestion(int answerid)
    {
        // Stores the answer id as a string before the Animator moves to the closing state 2.
        GeneralScript.instance.addanswerdb(answerid.ToString());
        thisAnime.SetInteger("Question", 2);
    }
    public void endConversation()
    {
        thisAnime.SetInteger("Question", 2);
    }
    public void DestroyQuestion()
    {
        
        // GameObject.Find returns one active object with this name, so only one overlay is removed
        // per call.
        Destroy(GameObject.Find("actualQuestion"));
        thisAnime.SetInteger("Question", 0);
        doneQuestion = true;
        
    }

    IEnumerator SpawnConversation()
    {
        yield break;
    }

    IEnumerator checkEnd()
    {

        // Ending is detected two ways: through the loopPointReached event and through the polled
        // test on the length minus one second.
        video.loopPointReached += EndReached;
        while (!endVideo)
        {
            yield return new WaitForFixedUpdate();
            if (video.length-1 == video.time)
            {
                endVideo = true;
            }
            yield return new WaitForFixedUpdate();
        }
        thisAnime.enabled = true;
        Debug.Log("End");
        thisAnime.SetTrigger("end");
        // Advancing is released right after the "end" trigger, before the one-second wait.
        GeneralScript.instance.LiberarAvanco(true);
        yield return new WaitForSecondsRealtime(1);

        // Saves the anchored position, disables the Animator, and writes the position back a frame
        // later, so the panel stays where it was when the Animator was switched off.
        RectTransform rectVideo = this.thisAnime.gameObject.GetComponent<RectTransform>();
        Vector2 rect = rectVideo.anchoredPosition;
        thisAnime.enabled = false;
        yield return new WaitForEndOfFrame();
        rectVideo.anchoredPosition = rect;
        yield return new WaitForEndOfFrame();
        video.Stop();
    }

    void EndReached(UnityEngine.Video.VideoPlayer vp)
    {
        endVideo = true;
    }
    public void pauseVideo()
    {
        
        if (video.isPlaying)
        {
            video.Pause();
        }
        else
        {
            video.Play();
        }
        
    }

    /// <summary>
    /// Seeks only on the frame the left mouse button goes down and only when the player allows
    /// seeking; the slider value is used directly as seconds.
    /// </summary>
    public void changeValue()
    {
        if (Input.GetMouseButtonDown(0)) {
            if (video.canSetTime) {
                video.time = videoTime.value;
            }
        }
    }

    public void ShowHide()
    {
        // Flips the Animator's "show" bool on each call.
        bool showactuall = thisAnime.GetBool("show");
        thisAnime.SetBool("show", !showactuall);
    }
}
