/*
 * Animates one speech bubble. SetInfo starts a typewriter effect and a scale-up at the same time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Aula5_RestaurantSpeach : MonoBehaviour
{
    public void SetInfo(string text){
        StartCoroutine(WriteText(text));
        StartCoroutine(ScaleUP());
    }
    IEnumerator ScaleUP(){
        // Scale grows by 3 per second from zero, so the bubble reaches full size in about a third
        // of a second. It is set to exactly 1 at the end because the last step can overshoot.
        transform.localScale = Vector3.zero;
        float i = 0f;
        while (i < 1){
            i += Time.deltaTime * 3f;
            transform.localScale = new Vector3(i,i,i);
            yield return new WaitForEndOfFrame();
        }
        transform.localScale = new Vector3(1,1,1);
    }
    IEnumerator WriteText(string text){
        Text txtWrite = GetComponentInChildren<Text>();
        for (int i = 0; i < text.Length; i++)
        {
            // Remove(i) keeps the first i characters, so "Hi" is shown as "" and then "H", and the
            // full text is set after the loop.
            txtWrite.text = text.Remove(i);
            yield return new WaitForSecondsRealtime(0.02f);
        }
        txtWrite.text = text;
    }
}
