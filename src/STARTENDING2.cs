/*
 * Pops a title and then fades out a background group. Starting at or below 0.8, the text grows by
 * 0.1 per frame until it reaches 0.8; on that frame Min shrinks it by 0.1 and Max is set, after
 * which the scale stays at 0.8 while time counts up. After 5 seconds, ending lowers Fundo's alpha
 * by 0.1 per frame. Encerrar raises a group's alpha by 0.1 per call.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class STARTENDING2 : MonoBehaviour
{
    bool Max;
    bool Min;
    bool ending;

    public TextMeshProUGUI texto;
    public CanvasGroup Fundo;

    float time;

    void Start()
    {
        Max = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Max && !ending)
        {
            if(texto.rectTransform.localScale.x <= 0.8f && !Min)
            {
                texto.rectTransform.localScale += new Vector3(0.1f, 0.1f, 0.1f);

            }
            if (texto.rectTransform.localScale.x >= 0.8f)
            {
                Min = true;
            }

            if (Min)
            {
                texto.rectTransform.localScale += new Vector3(-0.1f, -0.1f, -0.1f);
            }
            if(texto.rectTransform.localScale.x <= 1f && Min)
            {
                Max = true;
            }
        }
        else if (!ending)
        {
            texto.rectTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            time += Time.deltaTime;
        }
        // time only grows in the hold branch, so the 5 seconds start after the pop has ended.
        if (time >= 5f)
        {
            time = 0;
            ending = true;
        }

        if (ending)
        {
            Fundo.alpha += -0.1f;
        }
    }
    public static void Encerrar(CanvasGroup canvas)
    {
        canvas.alpha += 0.1f;
    }
}
