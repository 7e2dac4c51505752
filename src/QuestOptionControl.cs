/*
 * Drives one answer button of a question. Start caches the second child as the border and hides
 * it. Creation code calls SetInfoNoImage or SetInfoImage, then SetColor, and calls
 * SetRightQuestion on the correct option. Answer reports to the parent QuestionsController only
 * while its Answered flag is false, then sets that flag, so later clicks on any option are
 * ignored. For students the border then turns green or red.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestOptionControl : MonoBehaviour
{
    private bool isRight;
    private GameObject border;
    public int answersID;
    private void Start()
    {
        border = transform.GetChild(1).gameObject;
        border.SetActive(false);
    }
    public void SetRightQuestion(bool teacher)
    {
        isRight = true;

        if (teacher)
        {
            GetComponentInChildren<Text>().color = new Color(0, .75f, 0, 1);
            // For a teacher, the correct option answers itself one fixed update later. Answer
            // receives true, so the question is scored without a click and no border is shown.
            StartCoroutine(AnswerWait());
        }
    }
    IEnumerator AnswerWait()
    {
        yield return new WaitForFixedUpdate();
        Answer(true);
    }
    public void SetInfoNoImage(string question, int answerid)
    {
        Text textQuestion = GetComponentInChildren<Text>();
        textQuestion.text = question;
        answersID = answerid;
    }
    public void SetColor(Color color, bool teacher)
    {
        if (teacher)
        {
            GetComponent<Image>().color = new Color(0, 0, 0, 0);
            GetComponentInChildren<Text>().color = new Color(0, 0, 0, 1);
            GetComponent<Button>().interactable = false;
        }
        else
        {
            GetComponent<Image>().color = color;
        }
    }
    public void SetInfoImage(string question, string idPhoto)
    {
        Text textQuestion = GetComponentInChildren<Text>();
        textQuestion.text = question;
        Debug.LogWarning(idPhoto);

        // idPhoto must parse as an integer, or Convert.ToInt32 throws before any download starts.
        // The photo id also becomes this option's answer id.
        answersID = System.Convert.ToInt32(idPhoto);
        try
        {
            // The try covers only starting the coroutine; errors raised later inside the download
            // are not caught here.
            StartCoroutine(downloadImagee(idPhoto.ToString()));
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }
    }
    IEnumerator downloadImagee(string ip)
    {
        yield return new WaitForSecondsRealtime(1);
        yield return StartCoroutine(DownloadImage(ip));
    }
    IEnumerator DownloadImage(string id)
    {
        string URL = "http://" + ReadingFile.iploc + "/images/ans_" + id + ".jpg";
        Debug.Log(URL);
        // GetComponentsInChildren includes this object's own Image first, so index 1 is the first
        // Image below it.
        var image = gameObject.GetComponentsInChildren<Image>()[1];

        using (WWW www = new WWW(URL))
        {
            yield return www;
            image.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
        }
    }
    public void AnswerBtnVoid()
    {
        // Here only userType 1 counts as teacher. For a teacher, Answer skips the coloured border.
        Answer(ReadingFile.instance.userType == 1);
    }
    private void Answer(bool teacher = false)
    {
        QuestionsController controller = GetComponentInParent<QuestionsController>();

        // Answered lives on the shared controller, so the first option answered locks every option
        // of that question.
        if (!controller.Answered)
        {

            controller.Answer(isRight, answersID);
            if (!teacher)
            {
                border.SetActive(true);
                var BorderImage = border.GetComponent<Image>();
                if (isRight)
                {
                    BorderImage.color = Color.green;
                }
                else
                {
                    BorderImage.color = Color.red;
                }
            }


            controller.Answered = true;
        }
    }
    public void ReproduzirAudio(bool Correto)
    {
        // Loads Resources clip Questions/res_correto or Questions/res_errado depending on the
        // flag, then plays it.
        GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Questions/" + ((Correto) ? "res_correto" : "res_errado"));
        GetComponent<AudioSource>().Play();
    }
}
