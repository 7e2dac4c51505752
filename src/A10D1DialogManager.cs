using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Drives a voiced dialog. Each entry adds a speech bubble, grows the content box, plays its clip,
/// and then either asks a question or moves on.
/// </summary>
public class A10D1DialogManager : MonoBehaviour
{
    public static A10D1DialogManager instance;

    public GameObject nextButton;
    public GameObject speakPrefab;
    public RectTransform contentTransform;
    public A10D1AudioSystem thisAS;
    public List<A10D1DialogClass> dialogs = new List<A10D1DialogClass>();
    public List<A10D1CharacterClass> chars = new List<A10D1CharacterClass>();
    public List<int> previousChar = new List<int>();

    //o left é o char 1 (esquerda), da direita o char 2 (direiraa)
    public Text leftTxt, rightTxt;
    public Image leftImg, rightImg;

    public int currentIndex;

    private Animator anim;
    private A10DSpeakBehaviour recentSpeak;

    private void Awake()
    {
        instance = this;

        anim = GetComponent<Animator>();

        //erases the button, so thats doesnt appear "In the beginning"
        nextButton.SetActive(false);

        // Slot 0 holds the char index shown on the left and slot 1 the one on the right. Both
        // slots must exist before SetupText writes to them.
        previousChar.Add(0);
        previousChar.Add(0);

        // SetupText and SetupImages read chars[0] and chars[1], so a non-empty chars list needs at
        // least two entries.
        if (chars.Count > 0)
        {
            SetupText();
            SetupImages();
        }

        // The first dialog is shown at once, so dialogs must not be empty.
        FitNewText();
    }

    //SM Purpose.
    public void DeactivateNext()
    {
        nextButton.SetActive(false);
    }

    public void ActivateNext()
    {
        nextButton.SetActive(true);
    }

    //if theres not more dialogs, it calls the game control for finishing the game
    public void GoToNextDialog()
    {
        // With no characters, lines just follow each other with no portrait changes.
        if (chars.Count == 0)
        {
            if (currentIndex < dialogs.Count - 1)
            {
                currentIndex++;
                FitNewText();
            }
            else
            {
                GameControl.instance.FinishGame(false);
            }
        }
        else
        {
            if (currentIndex < dialogs.Count - 1)
            {
                currentIndex++;

                if (dialogs[currentIndex].isAnnouncer == false)
                {
                    // The change animation runs only when a different character now talks on that
                    // side. The same speaker keeps its portrait.
                    if (previousChar[dialogs[currentIndex].leftTalking ? 0 : 1] != dialogs[currentIndex].charId)
                    {
                        anim.SetTrigger(dialogs[currentIndex].leftTalking ? "ChangeLeft" : "ChangeRight");
                    }
                }

                FitNewText();
            }
            else
            {
                GameControl.instance.FinishGame(false);
            }
        }
    }

    //Fits the text according to its content
    public void FitNewText()
    {
        DeactivateNext();

        // A new bubble is added for every line, and earlier bubbles stay in the content.
        A10DSpeakBehaviour spek = Instantiate(speakPrefab,
                                              contentTransform.transform,
                                              false).GetComponent<A10DSpeakBehaviour>();

        A10D1DialogClass rD = dialogs[currentIndex];
        spek.Setup(rD.dialogSubtitle, rD.leftTalking, rD.dialogAudio, rD.isAnnouncer);
        // Kept so the question manager can rewrite this bubble once the blank is answered.
        recentSpeak = spek;

        StartCoroutine(SlowlyFit(rD));
    }

    //Setups the first texts when play initially
    public void SetupText()
    {
        // chars[0].orgLeft decides which of the first two characters starts on the left.
        // previousChar records the same placement.
        if (chars[0].orgLeft == true)
        {
            leftTxt.text = chars[0].charName; //if the first char should be left
            rightTxt.text = chars[1].charName; //if the second char should be right

            previousChar[0] = 0;
            previousChar[1] = 1;
        }
        else
        {
            leftTxt.text = chars[1].charName; //if the second char should be left
            rightTxt.text = chars[0].charName; //if the first char should be right

            previousChar[0] = 1;
            previousChar[1] = 0;
        }
    }

    //Setups the first images when play initially
    public void SetupImages()
    {
        if (chars[0].orgLeft == true)
        {
            leftImg.sprite = chars[0].charImg; //if the first char should be left
            rightImg.sprite = chars[1].charImg; //if the second char should be right
        }
        else
        {
            leftImg.sprite = chars[1].charImg; //if the second char should be left
            rightImg.sprite = chars[0].charImg; //if the first char should be right
        }
    }

    //while flipping, update the right characters image and properties
    public void AnimateCharChange()
    {
        FlipRightImg();
        UpdateRightText();
        UpdateRightImg();
    }

    public void UpdateRightImg()
    {
        if(dialogs[currentIndex].leftTalking)
        {
            leftImg.sprite = chars[dialogs[currentIndex].charId].charImg;
            previousChar[0] = dialogs[currentIndex].charId;
        }
        else
        {
            rightImg.sprite = chars[dialogs[currentIndex].charId].charImg;
            previousChar[1] = dialogs[currentIndex].charId;
        }
    }

    public void FlipRightImg()
    {
        // A character is mirrored on x when it is drawn on the side opposite to its orgLeft. For
        // example, an orgLeft character talking on the right gets scale -1.
        if(dialogs[currentIndex].leftTalking)
        {
            if(chars[dialogs[currentIndex].charId].orgLeft == false)
            {
                leftImg.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            else
            {
                leftImg.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
        else
        {
            if (chars[dialogs[currentIndex].charId].orgLeft == true)
            {
                rightImg.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            else
            {
                rightImg.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }

    public void UpdateRightText()
    {
        if(dialogs[currentIndex].leftTalking)
        {
            leftTxt.text = chars[dialogs[currentIndex].charId].charName;
        }
        else
        {
            rightTxt.text = chars[dialogs[currentIndex].charId].charName;
        }
    }

    public bool ShouldFlipCharacter()
    {
        // Same rule as FlipRightImg: true when the speaker stands on the side opposite its
        // orgLeft.
        if (chars[dialogs[currentIndex].charId].orgLeft == true)
        {
            if (dialogs[currentIndex].leftTalking == true)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            if (dialogs[currentIndex].leftTalking == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    IEnumerator SlowlyFit(A10D1DialogClass rD)
    {
        Vector2 currentSize = contentTransform.sizeDelta;
        Vector2 nextSize = currentSize;

        //Fits the box size to the text, internal
        int lenght = rD.dialogSubtitle.Length / 46;
        float multip = 25f * lenght;

        if (rD.dialogSubtitle.Length > 46)
        {
            nextSize.y += 100f + multip;
        }
        else
        {
            nextSize.y += 100f;
        }

        // The box grows over 50 steps of 0.02, one per end of frame. The loop stops just short of
        // 1, so the size is snapped to nextSize afterwards.
        for(float i = 0f; i < 1f; i += 0.02f)
        {
            yield return new WaitForEndOfFrame();
            contentTransform.sizeDelta = Vector2.Lerp(currentSize, nextSize, i);
        }
        contentTransform.sizeDelta = nextSize;
        thisAS.PlayThisClip(rD.dialogAudio);
        //After the animation, it waits for it to finish in orde to GoToNext

        yield return new WaitForSecondsRealtime(rD.dialogAudio.length * 1.1f);
        DecideWhatToDo();
    }

    //depending of the question, it does it
    private void DecideWhatToDo()
    {
        // A dialog with answers waits here until a correct answer calls GoToNextDialog.
        if(dialogs[currentIndex].question.answers.Count > 0)
        {
            A10D1QuestionManager.instance.SetupQuestion(dialogs[currentIndex].question, recentSpeak);
        }
        else
        {
            GoToNextDialog();
        }
    }
}
