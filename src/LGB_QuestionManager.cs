/*
 * Runs the fill-in-the-blank game over a list of questions. SetupQuestion parses the current
 * question into text pieces and numbered blank droppers, then PopulateAnswers spawns one dragger
 * per answer. Droppers report correct placements to CheckAnswers, which on completion calls
 * CorrectAnswer to advance currentIndex and either fire "IsCorrect" or, after the last question,
 * set GameControl's win flag. ChangeQuestion resets the counter, clears both holders and builds
 * the question at the new index.
 */
using System.Collections.Generic;
using UnityEngine;

public class LGB_QuestionManager : MonoBehaviour
{
    public List<LGB_QuestionClass> questions;
    public Transform answersHolder;
    public GameObject answerPrefab;
    public GameObject questionPrefab;
    public Transform questionHolder;
    public GameObject textPrefab;
    public static LGB_QuestionManager instance;
    int currentIndex;
    Animator anim;

    int cqCorrectAnswers;

    void Awake()
    {
        instance = this;
        anim = GetComponent<Animator>();
        SetupQuestion();
        GameControl.instance.StartedGame();
    }
    /// <summary>
    /// A single-answer question finishes on its first correct drop. A multi-answer question counts
    /// drops until the count equals its number of answers, so with 3 answers the third correct drop
    /// completes it. Only ChangeQuestion resets the count.
    /// </summary>
    public void CheckAnswers(bool ic)
    {
        if (ic)
        {
            if(!questions[currentIndex].multiAnswer)
            {
                CorrectAnswer();
            }
            else
            {
                cqCorrectAnswers++;
                if(cqCorrectAnswers == questions[currentIndex].answers.Count)
                {
                    CorrectAnswer();
                }
            }
        }
    }

    public void CorrectAnswer()
    {
        // With 4 questions, solving index 3 raises it to 4 and ends the game with no sound or
        // trigger.
        currentIndex++;
        if (currentIndex >= questions.Count)
        {
            GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
        }
        else
        {
            LGB_SoundPlayer.instance.PlaySfx(1);
            anim.SetTrigger("IsCorrect");
        }
    }


    public void ChangeQuestion()
    {
        cqCorrectAnswers = 0;
        ClearChildren();
        SetupQuestion();
    }

    public void ClearChildren()
    {
        // GetComponentsInChildren includes the holder itself at index 0. That entry is skipped so
        // only its descendants are destroyed, at the end of the frame.
        foreach (Transform child in answersHolder.GetComponentsInChildren<Transform>())
        {
            if(child != answersHolder.GetComponentsInChildren<Transform>()[0])
            Destroy(child.gameObject);
        }
        foreach (Transform child in questionHolder.GetComponentsInChildren<Transform>())
        {
            if (child != questionHolder.GetComponentsInChildren<Transform>()[0])
                Destroy(child.gameObject);
        }
    }



    public void PopulateAnswers()
    {
        for (int i = 0; i < questions[currentIndex].answers.Count; i++)
        {
            GameObject a = Instantiate(answerPrefab, answersHolder, false);
            a.GetComponent<LGB_AnswerDragger>().SetupThis(questions[currentIndex].answers[i].order, questions[currentIndex].answers[i].answer);
        }
        
    }
    /// <summary>
    /// Copies characters into txt. Each '*' flushes the text so far into a textPrefab, but only if
    /// it is longer than one character, and adds a dropper numbered 1, 2 and so on. Each '+'
    /// becomes a newline. The text after the last '*' always gets a piece, even if it is empty. For
    /// example, "The sky is *." gives the text "The sky is ", blank 1, then ".".
    /// </summary>
    public void SetupQuestion()
    {
        string txt = "";
        int count = 0;
        for(int i=0; i< questions[currentIndex].question.Length; i++)
        {
            if (questions[currentIndex].question[i] == '*')
            {
                if (txt.Length > 1)
                {
                    GameObject t = Instantiate(textPrefab, questionHolder, false);
                    t.GetComponentInChildren<UnityEngine.UI.Text>().text = txt;
                }
                GameObject q = Instantiate(questionPrefab, questionHolder, false);
                count += 1;
                q.GetComponent<LGB_QuestionDropper>().order = count;
                txt = "";
            }
            else if(questions[currentIndex].question[i] == '+')
            {
                txt += "\n";
            }
            else
            {
                txt += questions[currentIndex].question[i].ToString();
                
            }
        }
        GameObject tw = Instantiate(textPrefab, questionHolder, false);
        tw.GetComponentInChildren<UnityEngine.UI.Text>().text = txt;
        // Answers are spawned after the blanks, and their order values link them to the blank
        // numbers assigned above.
        PopulateAnswers();

    }
}
