/*
 * A clickable clothing item that sends its text to the GameClothe09 above it and shows the result:
 * a fading red flash when wrong, black and disabled when right.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameClothe09Objs : MonoBehaviour
{
    public string text;

    public void ChooseThis()
    {
        GetComponentInParent<GameClothe09>().VerificaResposta(text, this);
    }

    public void SetWrong()
    {
        StartCoroutine(WrongAnime());
    }

    IEnumerator WrongAnime()
    {
        float time = 0f;
        Image img = GetComponent<Image>();
        // time rises by 3 per second to just past 0.75, so near the peak the colour is about (1,
        // 0.25, 0.25, 0.25), and then it falls back below 0.
        while (time < 0.75f)
        {
            time += Time.deltaTime * 3f;
            img.color = new Color(1f, 1f - time, 1f - time, 1f - time);
            yield return new WaitForEndOfFrame();
        }

        while (time > 0f)
        {
            time -= Time.deltaTime * 3f;
            img.color = new Color(1f, 1f - time, 1f - time, 1f - time);
            yield return new WaitForEndOfFrame();
        }
        img.color = new Color(1f, 1f, 1f, 1f);
    }

    public void SetRight()
    {
        GetComponent<Image>().color = Color.black;
        GetComponent<Button>().interactable = false;
    }
}
