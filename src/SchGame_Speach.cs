using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single instance that holds the subject chosen for each day and writes the sentence built from
/// them.
/// </summary>
public class SchGame_Speach : MonoBehaviour
{  public string monday;
    public string tuesday;
    public string wednesday;
    public string thursday;
    public string friday;
    public static SchGame_Speach instance;
    public GameObject objFinish;
    Coroutine writing;
    /// <summary>
    /// instance is set in Awake so the slots can use it later. Also requires FinishClass and
    /// GameControl.instance to exist.
    /// </summary>
    void Awake()
    {
        //Instanciando a aplicação
        instance = this;
        //Busca o objeto Finish na cena
        objFinish = GameObject.Find("FinishClass");
        //Desliga o objeto Finish
        objFinish.SetActive(false);
        //Informa GameControl que o jogo começou
        GameControl.instance.StartedGame();
      
    }

    //Atualiza o texto na interação
    public void RefreshText()
    {
        //Cria uma lista de string
        List<string> refresh = new List<string>();
        //Adiciona a string que tem as informações dos dias
        refresh.AddRange(new string[] { monday, tuesday, wednesday, thursday, friday });
        bool everyday = true;
        for (int i = 0; i < refresh.Count; i++)
        {
            //Interação entre o dia da semana e as informações
            if (refresh[i].Length == 0)
            {
                everyday = false;
                refresh[i] = "_____";
            }
            else
            {
                // Capitalises the first letter: "math" becomes "Mmath", then "Math" once the
                // second character is removed.
                refresh[i] = refresh[i][0].ToString().ToUpper() + refresh[i];
                refresh[i] = refresh[i].Remove(1, 1);
                Debug.Log(refresh[i]);
            }
        }
        // The whole sentence is rebuilt on every drop, with "_____" in days still empty. A sentence
        // still being written is stopped first.
        if (writing != null) StopCoroutine(writing);
        writing = StartCoroutine(WriteText("On Monday I have " + refresh[0] + " , on Tuesday I have " + refresh[1] + " . Wednesday is when I have " + refresh[2] + " , Thursday, " + refresh[3] + "  and on Friday I have " + refresh[4] + " ."));

        // Se completou todo dia da semana chama a função EndGame
        if (!everyday) return;
        // Each slot takes only one card, so all five days fill only on the last drop and EndGame
        // starts once.
        StartCoroutine(EndGame());
    }

    IEnumerator EndGame ()
    {
        //Cria uma lista de Imgae
        List<Image> imgs = new List<Image>
        {
            //Acha todas imgaems do personagem para que ela possam desaparecer utilizando o alpha
            GameObject.Find("CharacterHead").GetComponent<Image>(),
            GameObject.Find("CharacterArm").GetComponent<Image>(),
            GameObject.Find("CharacterArmRight").GetComponent<Image>(),
            GameObject.Find("CharacterBody").GetComponent<Image>()
        };
        //Cria uma lista de Canvas Group
        List<CanvasGroup> imgsOut = new List<CanvasGroup>
        {
            GameObject.Find("OptionsDrop").GetComponent<CanvasGroup>(),
            GameObject.Find("Options").GetComponent<CanvasGroup>()
        };
        // At 2 per second, the options fade out in about 0.5 s and the character fades in over
        // about another 0.5 s.
        float value = 1f;
        //Zera todos alpha das imagens dentro da lista imgsOut. Delta time permite com  que o valor mude indepentende do framerate
        while (value > 0)
        {
            value -= Time.deltaTime * 2;
            foreach (CanvasGroup c in imgsOut)
            {
                c.alpha = value;
            }
            yield return new WaitForEndOfFrame();
        }
        //Facilitando para que o valor fique zerado e todas imagens estão fora de vista 
        foreach (CanvasGroup c in imgsOut)
        {
            c.alpha = 0;
        }

        // value starts at or below zero here, so the character fades in from fully transparent.
        while (value < 1f)
        {
            value += Time.deltaTime * 2;
            foreach (Image c in imgs)
            {
                c.color = new Color(1, 1, 1, value);
            }
            yield return new WaitForEndOfFrame();
        }
        foreach (Image c in imgs)
        {
            c.color = new Color(1, 1, 1, value);
        }
        //Espera um momento depois chama o objeto de finalização
        yield return new WaitForSecondsRealtime(2f);
        objFinish.SetActive(true);
    }
    public void FinishGame()
    {
        //Finaliza o jogo com o GameControl instanciado
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }

    IEnumerator WriteText(string writeSpeach)
    {
        //Animação de texto aparecendo na tela
      Text txtSpeach = GetComponent<Text>();
      
      // Remove(i) keeps the first i characters, so the text appears one character at a time. Each
      // wait lasts at least a frame.
      for (int i = 0; i < writeSpeach.Length; i++)
      {
          txtSpeach.text = writeSpeach.Remove(i);
          yield return new WaitForSecondsRealtime(0.005f);
      }
      txtSpeach.text = writeSpeach;
    }
}
