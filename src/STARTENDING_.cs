/*
 * Drives a closing animation. The text grows to roughly 0.8 scale and stays fixed there for five
 * seconds, then the Fundo canvas group fades out 0.1 alpha per frame. StartedGame, a function
 * linked into the build itself, is called once at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;

public class STARTENDING_ : MonoBehaviour
{
    private bool Max;
    private bool Min;
    private bool ending = false;
    [DllImport("__Internal")]
    private static extern void StartedGame();

    public Text texto;

    public CanvasGroup Fundo;

    private float time;

    void Start()
    {
        Max = false;
        StartedGame();
    }

    // Update is called once per frame
    void Update()
    {

        // This phase ends within a frame of the scale reaching 0.8: Min is set, 0.1 is taken off
        // and Max follows because the scale is then no more than 1. A scale starting above 1
        // instead shrinks by 0.1 per frame until it is at or below 1.
        if (Max == false && ending == false)
        {
            if (texto.rectTransform.localScale.x <= 0.8f && Min == false)
            {
                texto.rectTransform.localScale += new Vector3(0.1f, 0.1f, 0.1f);
            }
            if (texto.rectTransform.localScale.x >= 0.8f)
            {
                Min = true;
            }
            if (Min == true)
            {
                texto.rectTransform.localScale += new Vector3(-0.1f, -0.1f, -0.1f);
            }
            if (texto.rectTransform.localScale.x <= 1f && Min == true)
            {
                Max = true;
            }
        }
        else if(ending == false)
        {
            texto.rectTransform.localScale = new Vector3(0.8f,0.8f,0.8f);
            time += Time.deltaTime;
        }

        if (time >= 5)
        {
            time = 0;
            ending = true;
        }

        if (ending == true)
        {
            // Alpha drops 0.1 per frame, so at 60 fps a fully opaque group fades in about a sixth
            // of a second.
            Fundo.alpha = Fundo.alpha + -0.1f;
        }
        
    }

    public static void Encerrar(CanvasGroup canvas)
    {
        canvas.alpha += 0.1f;

    }

   
}
