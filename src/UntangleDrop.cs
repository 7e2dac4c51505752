/*
 * Drop zone that rebuilds a sentence from its fragments. Fragments are accepted only in sentence
 * order, matched by their order field against currentIndex, whether dragged in (OnDrop) or clicked
 * (TestAnswer). Each accepted fragment is stored in toAdd and typed onto the text at one character
 * per 0.1 seconds by a coroutine. When every fragment of the question is placed, it waits two
 * seconds and calls UntangleManager.NextQuestion, whose setup calls ReceiveQuestion to reset the
 * text and index.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UntangleDrop : MonoBehaviour, IDropHandler
{
    public int currentIndex;
    private Text thisTxt;

    /// <summary>
    /// Text of the fragment waiting to be typed; the coroutine reads it after a frame.
    /// </summary>
    private string toAdd;
    /// <summary>
    /// Characters of the fragment being typed that are not written yet.
    /// </summary>
    private string current;

    private UntangleQuestion thisQ;

    public static UntangleDrop instance;

    /// <summary>
    /// Handle to the typing coroutine; null when none is running.
    /// </summary>
    private Coroutine running;

    private void Awake()
    {
        instance = this;
    }

    //Find any required component on go, take necessary questions
    public void ReceiveQuestion(UntangleQuestion q)
    {
        if (!thisTxt)
        {
            thisTxt = GetComponent<Text>();
        }
        thisQ = q;
        currentIndex = 0;
        // Stops any typing left from the previous sentence so it cannot append to the cleared
        // text.
        if (running != null)
        {
            StopCoroutine(running);
            running = null;
        }
        thisTxt.text = "";
    }

    //Create and running coroutine to add to text slowly
    public void SlowAddText()
    {
        if (running == null)
        {
            running = StartCoroutine(AddToText());
        }
        else
        {
            // A fragment arriving while typing is still running stops the old coroutine and writes
            // its unwritten characters at once. For example, if typing house stopped after ho, use
            // is appended before the new fragment starts.
            StopCoroutine(running);
            thisTxt.text += current;
            running = StartCoroutine(AddToText());
        }
    }

    //Add to array, slowly
    IEnumerator AddToText()
    {
        yield return new WaitForEndOfFrame();
        // current is taken from toAdd only after the end-of-frame wait, so toAdd must already hold
        // the new fragment when SlowAddText is called.
        current = toAdd;
        int startN = current.Length;
        // A space goes before every fragment, including the first one.
        thisTxt.text += " ";
        for (int i = 0; i < startN; i++)
        {
            thisTxt.text += current[0];
            // Consuming current from the front lets SlowAddText flush whatever is left if this
            // coroutine is stopped.
            current = current.Remove(0, 1);
            yield return new WaitForSeconds(0.1f);
        }
        A10D1AudioSystem.instance.Tomare();
        running = null;
        yield return null;
    }

    //Receive via click, test answer
    public bool TestAnswer(UntangleDrag answer)
    {
        bool worked;
        // Only the fragment whose order equals currentIndex is accepted, so fragments must arrive
        // as order 0, then 1, and so on.
        if(answer.thisAnswer.order == currentIndex)
        {
            A10D1AudioSystem.instance.Custom(true);
            answer.isAnswered = true;
            toAdd = answer.thisAnswer.answer;
            CorrectAnswer();
            worked = true;
        } else
        {
            A10D1AudioSystem.instance.Wrong();
            worked = false;
        }
        return worked;
    }

    //Receive an answer, check if correct
    public void OnDrop(PointerEventData data)
    {
        // Dragged objects without an UntangleDrag are ignored; the test is the same as in
        // TestAnswer.
        if (data.pointerDrag.GetComponent<UntangleDrag>())
        {
            UntangleDrag thisDrag = data.pointerDrag.GetComponent<UntangleDrag>();
            if (thisDrag.thisAnswer.order == currentIndex)
            {
                A10D1AudioSystem.instance.Custom(true);
                thisDrag.isAnswered = true;
                toAdd = thisDrag.thisAnswer.answer;
                CorrectAnswer();
            } else
            {
                A10D1AudioSystem.instance.Wrong();
            }
        }
    }

    //Increase complexity, when done, tell manager
    public void CorrectAnswer()
    {
        // The index increments before typing and before the completion check. With 3 fragments,
        // the third accepted one makes currentIndex 3 and schedules the next question.
        currentIndex += 1;
        SlowAddText();
        if (currentIndex == thisQ.answers.Count) StartCoroutine(WaitToRelayCA());
    }

    IEnumerator WaitToRelayCA()
    {
        // The pause gives the typing time to play before the next sentence stops it and resets the
        // text.
        yield return new WaitForSeconds(2);
        UntangleManager.instance.NextQuestion();
    }
}
