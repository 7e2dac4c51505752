/*
 * Runs a four-option quiz, comparing the chosen option's label with the question's Certo string. A
 * right answer plays the correct sound and shows the next question, or ends the game on the last
 * one; a wrong one plays the wrong sound and marks that option. With Game11 set, a second text
 * named Final carries extra prompts from enunciados2s and no narration plays. Otherwise the
 * dialogue clips play in sequence from the start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class L9Ctrl : MonoBehaviour
{

	[System.Serializable]
	public class Opcao
	{
		public string Op1;
		public string Op2;
		public string Op3;
		public string Op4;
		public string Certo;
        public string Enunciado;
        public Color cenn;
	}

	[System.Serializable]
	public class Enunciados2{
		public string Enunciado2;
        public Color cenun;

	}

	public List <Opcao> Questoes;
	public List <Enunciados2> enunciados2s;

	private int Etapa = 0;
	Text op1;
	Text op2;
	Text op3;
	Text op4;
    Text Enunciado;
    Text bend;
	public AudioSource audioAcertos;
    public AudioSource audioCompleto;
    public AudioClip[] audiosDialogo;
    public AudioClip correct, wrong;
	private bool Ended;
	public bool Game11;
	public GameObject btnaudio;
	Coroutine narracao;
	
	/// <summary>
	/// Adding this to a color adds 255 to alpha only, so the prompt text draws opaque whatever
	/// alpha the configured color has.
	/// </summary>
	private Color defaultA = new Color (0,0,0,255);

	void Awake () 
	{

		op1 = GameObject.Find("TextOp1").GetComponent<Text>();
		op2 = GameObject.Find("TextOp2").GetComponent<Text>();
		op3 = GameObject.Find("TextOp3").GetComponent<Text>();
		op4 = GameObject.Find("TextOp4").GetComponent<Text>();
		Enunciado = GameObject.Find("Enunciado").GetComponent<Text>();
		
		// In Game11 mode the main prompt shows enunciados2s[0], the question's own text goes to
		// Final, and the audio button is hidden.
		if(Game11){

			bend = GameObject.Find("Final").GetComponent<Text>();
			btnaudio.SetActive(false);
			op1.text = Questoes[Etapa].Op1;
			op2.text = Questoes[Etapa].Op2;
			op3.text = Questoes[Etapa].Op3;
			op4.text = Questoes[Etapa].Op4;
			Enunciado.text = enunciados2s[0].Enunciado2;
			Enunciado.color = enunciados2s[0].cenun;
			Enunciado.color += defaultA; 
			bend.text = Questoes[Etapa].Enunciado;	

		}else{

			op1.text = Questoes[Etapa].Op1;
			op2.text = Questoes[Etapa].Op2;
			op3.text = Questoes[Etapa].Op3;
			op4.text = Questoes[Etapa].Op4;
			
			Enunciado.text = Questoes[Etapa].Enunciado;
			Enunciado.color = Questoes[Etapa].cenn;
			Enunciado.color += defaultA;
			narracao = StartCoroutine(playAudioSequentially());
		}

		// Clears GameControl's end flags for this round.
		GameControl gc = GameObject.Find("GameControl").GetComponent<GameControl>();
        gc.ended = false;
        gc.finishedGame = false;
        gc.failedGame = false;


	}

	public void VerificaResposta(Text Answer)
	{

		if(!Ended){

			Text text1 = Answer.gameObject.GetComponentInChildren<Text>();

			if(text1.text == Questoes[Etapa].Certo)
			{

				// On the last question, Game11 finishes at once and the other mode finishes after
				// a one-second wait.
				if(Etapa+1 == Questoes.Count)
				{
					CorrectSound();
					if(Game11){
						win();
					}else{
						StartCoroutine(endgame(1f));
					}
				}
				else
				{
					CorrectSound();
					Etapa++;
					// The options are reset to black because a wrong pick recolors them.
					op1.text = Questoes[Etapa].Op1;
					op1.color = Color.black;
					op2.text = Questoes[Etapa].Op2;
					op2.color = Color.black;
					op3.text = Questoes[Etapa].Op3;
					op3.color = Color.black;
					op4.text = Questoes[Etapa].Op4;
					op4.color = Color.black;
					if(Game11){
						// On the last Game11 question, the question text moves to the main prompt
						// and Final shows enunciados2s[1]; earlier questions leave Final empty.
						if(Game11 && Etapa+1 == Questoes.Count){

							Enunciado.text = Questoes[Etapa].Enunciado;
							Enunciado.color = Questoes[Etapa].cenn;
							bend.text = enunciados2s[1].Enunciado2;
							bend.color = enunciados2s[1].cenun;
							Enunciado.color += defaultA;
							bend.color += defaultA;

						}else{
						Enunciado.text = Questoes[Etapa].Enunciado;
						Enunciado.color = Questoes[Etapa].cenn;
						Enunciado.color += defaultA;
						bend.text = "";
						}
					}else{
					Enunciado.text = Questoes[Etapa].Enunciado;
					Enunciado.color = Questoes[Etapa].cenn;
					Enunciado.color += defaultA;
				}
				}
			}
			else
			{
				WrongSound();
				// The picked option gets a red tint and the label "Wrong", so it no longer matches
				// Certo unless Certo is that same word.
				Answer.color = new Color(0.9245283f, 0.2660199f, 0.2660199f, 1f);
				text1.text = "Wrong";
				text1.color = Color.white;
			}
		}
	}
    void win(){
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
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

	/// <summary>
	/// Replays the dialogue from a button, stopping the one still playing.
	/// </summary>
	public void Audio(){
		// Stopping the running sequence first keeps two sequences from driving audioCompleto at
		// once.
		if (narracao != null) StopCoroutine(narracao);
		narracao = StartCoroutine(playAudioSequentially());
	}

	IEnumerator playAudioSequentially()
	{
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
	}

}
