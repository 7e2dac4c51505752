/*
 * Runs a three-option quiz with spoken prompts, and the Button stays disabled until the opening
 * dialogue clips finish in sequence. A chosen option's label is compared with the question's
 * Certo. A right answer plays the correct sound, shows the next question and plays its clip from
 * audioClips, while the last right answer flags GameControl finished after 2.5 seconds. A wrong
 * answer plays the wrong sound and marks that option.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewCtrlQuestions : MonoBehaviour
{

    [System.Serializable]
	public class Opcao
	{
		public string Questao1;
		public string Questao2;
		public string Questao3;
        public string Enunciado;
		public string Certo;
    }

	public List <Opcao> Questoes;

    public static bool finishedGame;
    public static bool ended;
    private bool Ended;


    int index;
	Text Op1;
	Text Op2;
	Text Op3;
	Text Enunciado;
	
	Image imgOp_01;
	Image imgOp_02;
	Image imgOp_03;
	
	int Etapa = 0;

	public AudioSource audioSource;
	public AudioSource audioAcertos;

	public AudioSource audioCompleto;
	public AudioClip[] audioClips;
	public AudioClip[] audiosDialogo;
	public AudioClip correct, wrong;
    Button button;

	Animator WinPanel;
	Animator LostPanel;
    Animator MainAnime;


    void Start(){
        // Resets both this class's static flags and GameControl's flags for a new round.
        ended = false;
        finishedGame = false;

        GameControl gc = GameObject.Find("GameControl").GetComponent<GameControl>();
        gc.ended = false;
        gc.finishedGame = false;
        gc.failedGame = false;



		imgOp_01 = GameObject.Find("Op1").GetComponent<Image>();
		imgOp_02 = GameObject.Find("Op2").GetComponent<Image>();
		imgOp_03 = GameObject.Find("Op3").GetComponent<Image>();
        
		Op1 = GameObject.Find("TextOp1").GetComponent<Text>();
		Op2 = GameObject.Find("TextOp2").GetComponent<Text>();
		Op3 = GameObject.Find("TextOp3").GetComponent<Text>();
		button = GameObject.Find("Button").GetComponent<Button>();

		button.interactable = false;
		Enunciado = GameObject.Find("Enunciado").GetComponent<Text>();
		Op1.text = Questoes[Etapa].Questao1;
		Op2.text = Questoes[Etapa].Questao2;
		Op3.text = Questoes[Etapa].Questao3;
		Enunciado.text = Questoes[Etapa].Enunciado;
		// audioClips is indexed by question, so it needs one clip per question. The first clip is
		// only assigned here; only the dialogue sequence starts playing.
		audioSource.clip = audioClips[Etapa];
		
    	StartCoroutine(playAudioSequentially());

    }

	public void VerificaResposta(Text Answer)
	{

        if (!Ended)
        {
            Text text1 = Answer.gameObject.GetComponentInChildren<Text>();

            if (text1.text == Questoes[Etapa].Certo)
            {

                // The final right answer skips the correct sound and waits 2.5 seconds before
                // flagging the win.
                if (Etapa + 1 == Questoes.Count)
                {
                    StartCoroutine(endgame(2.5f));
                }
                else
                {
                    CorrectSound();
                    Etapa++;
                    Op1.text = Questoes[Etapa].Questao1;
                    Op1.color = Color.black;
                    // Colors are restored because a wrong pick tints the option's image red and
                    // its text white.
                    imgOp_01.color = Color.white;
                    Op2.text = Questoes[Etapa].Questao2;
                    Op2.color = Color.black;
                    imgOp_02.color = Color.white;
                    Op3.text = Questoes[Etapa].Questao3;
                    Op3.color = Color.black;
                    imgOp_03.color = Color.white;
                    Enunciado.text = Questoes[Etapa].Enunciado;
                    audioSource.clip = audioClips[Etapa];
                    audioSource.Play();

                }
            }
            else
            {
                WrongSound();
                // The red tint goes on the nearest Image at or above the label. The label then
                // reads "Wrong", so it won't match Certo again unless Certo is that same word.
                Answer.GetComponentInParent<Image>().color = new Color(0.9245283f, 0.2660199f, 0.2660199f, 1f);
                text1.text = "Wrong";
                text1.color = Color.white;
            }
        }
	}
    void win(){
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }

    void Lost(){
        GameObject.Find("GameControl").GetComponent<GameControl>().failedGame = true;
    }

    IEnumerator endgame(float wait){
        yield return new WaitForSeconds(wait);
        win();
    }

	void CorrectSound(){
		audioAcertos.clip = correct;
		audioAcertos.Play();
	}

	void WrongSound(){
		audioAcertos.clip = wrong;
		audioAcertos.Play();
	}

	IEnumerator playAudioSequentially()
	{
	    // Once the last clip stops, the sequence enables the Button that Start disabled.
	    yield return null;
	 
	    //1.Loop through each AudioClip
	    for (int i = 0; i < audiosDialogo.Length; i++)
	    {
	        //2.Assign current AudioClip to audiosource
	        audioCompleto.clip = audiosDialogo[i];
	        
	        //3.Play Audio
	        audioCompleto.Play();
	        
	        //4.Wait for it to finish playing
	        while (audioCompleto.isPlaying)
	        {
	            yield return null;
	        }
	    }
	    //5. Do something AFTER the Audio has been played
        button.interactable = true;
	}

}
