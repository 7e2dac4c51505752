/*
 * Holds the four digits the player sets on the answer clock, reached through the static instance.
 * The add and remove buttons change one digit, clamp every digit to its range and redraw the four
 * texts. SendAnswer passes the list to the question manager, which calls ResetThis between
 * questions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class A10ClocksPlayer : MonoBehaviour
{

    public List<int> clockNumbers;
    public List<Text> clockTexts;

    public static A10ClocksPlayer instance;
    
    
    private void Awake()
    {
        instance = this;
        StartCoroutine(WaitABit());
    }

    public void AddToNumber(int index)
    {
        clockNumbers[index]++;
        ClampThem();
        UpdateVisuals();
    }

    public void RemoveFromNumber(int index)
    {
        clockNumbers[index]--;
        ClampThem();
        UpdateVisuals();
    }

    /// <summary>
    /// Index 0 allows 0–1, index 1 allows 0–9, index 2 allows 0–5 and index 3 allows 0–9. Adding to
    /// index 2 at 5 gives 6, which is clamped back to 5, and removing at 0 gives -1, which is
    /// clamped to 0. Indexes past 3 keep the last max, which is 9.
    /// </summary>
    public void ClampThem()
    {
        int min = 0;
        int max = 0;
        for (int i = 0; i < clockNumbers.Count; i++)
        {
            switch (i)
            {
                case 0:
                    max = 1;
                    break;
                case 1:
                    max = 9;
                    break;
                case 2:
                    max = 5;
                    break;
                case 3:
                    max = 9;
                    break;

            }
            clockNumbers[i] = Mathf.Clamp(clockNumbers[i], min, max);
        }
    }

    void UpdateVisuals()
    {
        for (int i = 0; i < 4; i++)
        {
            clockTexts[i].text = clockNumbers[i].ToString();
        }
    }

    IEnumerator WaitABit()
    {
        yield return new WaitForEndOfFrame();
        GameObject.Find("InnerNumbers").GetComponent<HorizontalLayoutGroup>().childControlWidth = false;
    }

    public void SendAnswer()
    {
        A10ClocksQuestionManager.instance.ConfirmCorrect(clockNumbers);
    }

    public void ResetThis()
    {
        for (int i = 0; i < clockNumbers.Count; i++)
        {
            clockNumbers[i] = 0;
        }
        UpdateVisuals();
    }
}
