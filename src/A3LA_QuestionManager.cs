/*
 * Runs a picture quiz one question at a time. A start coroutine can wait for a resource loader and
 * swap in the loaded sprites. It then finds the question slot and the answer choices and shows
 * question 0. Each correct drop advances currentIndex and plays the trigger and sound. It then
 * either sets up the next question after one real-time second or marks GameControl finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class A3LA_Question
{
    public string name;
    public List<A3LA_Answer> answers;
    public Sprite sprite;
    public string spriteResources;
}







public class A3LA_QuestionManager : MonoBehaviour
{
    public List<A3LA_Question> questions;
    public Animator anim;
    private AudioSource audio;
    public AudioClip correct;
    int currentIndex;
    A3LA_QuestionDropper questionDropper;
    List<A3LA_AnswerDragger> answersGO = new List<A3LA_AnswerDragger>();
    public bool hasGameResources = false;


    private void Start()
    {
        StartCoroutine(fakeStart());      
    }

    /// <summary>
    /// Start hands off to a coroutine so it can yield frame by frame until gameReady is true before
    /// loading sprites.
    /// </summary>
    IEnumerator fakeStart()
    {
        GameControl.instance.StartedGame();
        if (hasGameResources)
        {
            GamesResourcesFinder gameRF = GamesResourcesFinder.instance;

            while (!gameRF.gameReady)
            {
                yield return new WaitForEndOfFrame();
            }
            for (int i = 0; i < questions.Count; i++)
            {
                // Each question's sprite is replaced by the image looked up with its
                // spriteResources key.
                questions[i].sprite = gameRF.AskForImage(questions[i].spriteResources);
            }
        }

        audio = GetComponent<AudioSource>();
        questionDropper = GameObject.Find("QuestionContainer").GetComponentInChildren<A3LA_QuestionDropper>();
        answersGO.AddRange(GameObject.Find("AnswerContainer").GetComponentsInChildren<A3LA_AnswerDragger>());
        SetupQuestion();
    }

    public void SetupQuestion()
    {
        // The list indexer throws when currentIndex is past the end. CorrectAnswer only reaches
        // this path while currentIndex < questions.Count.
        if(questions[currentIndex] != null)
        {
            questionDropper.SetupThis(questions[currentIndex]);
            SetupAnswers();
        }
    }

    public void SetupAnswers()
    {
        // Choices are filled in list order, so answersGO needs at least as many entries as the
        // question has answers. Any extra choices keep their previous answer.
        for (int i = 0; i < questions[currentIndex].answers.Count; i++)
        {
            answersGO[i].SetupThis(questions[currentIndex].answers[i]);
        }
    }

    public void CorrectAnswer()
    {
        // The increment comes first, so the bounds check and the delayed SetupQuestion both use
        // the next index. With 3 questions, the third correct answer makes currentIndex 3 and
        // calls EndThis.
        currentIndex++;
        anim.SetTrigger("Correct");
        CorrectSound();
        if (currentIndex < questions.Count)
        {
            StartCoroutine(WaitBeforeSetup());
        }
        else
        {
            EndThis();
        }
    }

    public void DeactiveAnswers()
    {
      
        for (int i = 0; i < answersGO.Count; i++)
        {
            answersGO[i].gameObject.SetActive(false);
        }

    }

    public void EndThis()
    {
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }

    void CorrectSound()
    {
        audio.clip = correct;
        audio.Play();
    }

    IEnumerator WaitBeforeSetup()
    {
        yield return new WaitForSecondsRealtime(1f);
        SetupQuestion();
    }


}
