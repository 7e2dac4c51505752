using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// One cue, with start and stop times in seconds from the start of the clip.
/// </summary>
[Serializable]
//Informações do texto na tela
public class Subtitle {
  public float timeStart;
  public float timeStop;
  public string content;
}

public class SubtitleSystem : MonoBehaviour
{
  //Armazena references a arquivos 
    public TextAsset subtitleFile; 
  //Transforma o arquivo num trecho de código
    StreamReader reader;
    public SubtitleManager subManager;  //Referencia ao código do subtitleManager para poder utilizar o script a baixo
    public AudioSource aSource; //Som
    [SerializeField] public List<Subtitle> subList = new List<Subtitle>(); //Cria uma lista que irá receber as informações para aparecer no texto
  float playTime;
  int subtitleIndex;
  int index = 0;
  int count = 0;
  public Animator ani_mate;
  
  public GameObject button;

  

  // Start is called before the first frame update
  void Start()
  {
   
        button.SetActive(false);
        Debug.Log((subtitleFile.name).ToString());
        // The file is reloaded from Resources by the assigned asset's name, so a file with that
        // name must exist under a Resources folder.
        subtitleFile = Resources.Load((subtitleFile.name).ToString()) as TextAsset;
        if (subtitleFile == null)
        {
            subManager.showText("Error loading Subtitles File");
            Debug.Log("Error Loading Subtitles File");
        }
        else
        {
            subManager.showText("I'm able to set subtitles"); //Chamando subManager e mostrando o texto na tela
            Debug.Log("I'm able to set subtitles");
            GetText();
        }
        // The status message is hidden in the same frame it was shown.
        subManager.hideText(); //Escondendo o texto pelo subManager.

  }

  // Update is called once per frame
  void Update()
  {
   if(aSource.isPlaying) //Tendo certeza que a voz pare depois do texto
   {
      if (subtitleIndex < subList.Count) //Tendo certeza que a quantidade de document esteja no enunciado. 
      {
        Debug.Log(aSource.time * 1f);
        float currentTime = aSource.time * 1f;//Tendo certeza que o som está em tempo 
        // Only the current cue is checked, so cues must be in time order and must not overlap.
        if(currentTime >= subList[subtitleIndex].timeStart && currentTime < subList[subtitleIndex].timeStop) //Iniciando o texto de aparece na tela.
        {
          subManager.showText(subList[subtitleIndex].content);
        }
        if(currentTime >= subList[subtitleIndex].timeStop)
        {
          subManager.hideText(); //Fim do texto
          subtitleIndex++;
        }

      }else{
        // After the last cue the index restarts while the clip is still playing.
        subtitleIndex = 0;
      }
   }else{
     subManager.hideText();
     // Once the audio stops, the button shows and cues restart from the first one.
     button.SetActive(true);
     subtitleIndex = 0;
   }
  }

  /// <summary>
  /// Reads "h:m:s" into seconds: "0:01:05.5" gives 65.5. Fields are read from the left, so "1:30"
  /// means 5400. Fields past the third are ignored. The decimal separator is a point, whatever the
  /// device's culture.
  /// </summary>
  float ParseTime(string time) { // Fazendo o texto sincronizar com o aúdio 
    float toRet = 0, helper;
    string[] numbs = time.Split(':');
    for(int i = 0; i < numbs.Length; i++){
      helper = float.Parse(numbs[i], System.Globalization.CultureInfo.InvariantCulture);
      if(i == 0){
        if(helper > 0){
          helper *= 3600f;
          toRet += helper;
          helper = 0;
        }
      }else if(i == 1){
        if(helper > 0){
          helper *= 60;
          toRet += helper;
          helper = 0;
        }
      }else if(i == 2){
        if(helper > 0){
          toRet += helper;
          helper = 0;
        }
      }
    }
    return toRet;

  }

  /// <summary>
  /// Blocks are separated by blank lines: an ignored first line, then "start/stop", then the text.
  /// Extra lines in a block are ignored, and so are blank lines before a block.
  /// </summary>
  void GetText() {
    //Decodificação do documento de texto para um language reconhecivel para que o programa possa ser inicializado. 
    reader = new StreamReader(new MemoryStream(subtitleFile.bytes));
    while(!reader.EndOfStream){
      string line = reader.ReadLine();
      if(!string.IsNullOrEmpty(line)){
        if(count == 0){
          Debug.Log(index);
          subList.Add(new Subtitle());
          count++;
        }else if(count == 1){
          string[] ts = line.Split('/');          
          subList[index].timeStart = ParseTime(ts[0]);
          subList[index].timeStop = ParseTime(ts[1]);
          count++;
        }else if(count == 2){
          subList[index].content = line;
          Debug.Log(subList[index].content);
          count++;
        }
      }else if(count > 0){
        index++;
        count = 0;
      }
    }
  }
}
