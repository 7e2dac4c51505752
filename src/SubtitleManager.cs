using UnityEngine;
using UnityEngine.UI;

public class SubtitleManager : MonoBehaviour
{
  //Variavel que informa o estado do texto se ele está sendo mostrado
    private string currentSubtitle =  "";
    private Text subtitleContainer;

    private void Start() {
      subtitleContainer = GetComponent<Text>();
    }

//  Mostrando o texto na tela
  public void showText(string text){
    // Text is fetched again on each call, so this works even when called before this Start runs.
    subtitleContainer = GetComponent<Text>();
    
    currentSubtitle = text;
    subtitleContainer.text = currentSubtitle;
  }
  //Parando o texto da tela
  public void hideText(){
    subtitleContainer = GetComponent<Text>();
    currentSubtitle = "";
    subtitleContainer.text = currentSubtitle;
  }
}
