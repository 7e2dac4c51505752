/*
 * Tracks points in a clothing game and advances through five stage objects as pieces are placed.
 * Each point cancels any pending stage change. Reaching 2, 4, 6 or 8 points schedules a change
 * after two seconds, which removes the current stage, shows the next prompt from nomes and enables
 * the next stage. Reaching pointstoWin, set to 10 in Start, finishes the game through GameControl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CckW : MonoBehaviour
{
    public static bool finishedGame;
    public static bool ended;
    int index;
    int pointstoWin;
    int currentPoints;
    AudioSource audio;

    Text enunciado;

    public AudioClip correct, wrong;
    
    public GameObject stage1, stage2, stage3, stage4, stage5;

    public SpriteRenderer imagem;
    
    [System.Serializable]
    public class Sprites{
        public Sprite Maneqq;

    }
    
    [System.Serializable]
    public class Nomes{
        public string Roupa;
        
    }

    public List<Nomes> nomes;
    public List<Sprites> sprites;

    Coroutine running;


    private void Updadte(){
        if (currentPoints == pointstoWin)
        {
            win();
        }
    }

    void Start()
    {
        ended = false;
        finishedGame = false;
        
        // The sound and the mannequin sprite both come from the object named Imagem.
        audio = GameObject.Find("Imagem").GetComponent<AudioSource>();
        imagem = GameObject.Find("Imagem").GetComponent<SpriteRenderer>();
        enunciado = GameObject.Find("Enunciado").GetComponent<Text>();
        
        currentPoints = 0;
        pointstoWin = 10;

        GameControl.instance.StartedGame();
    }

    /// <summary>
    /// Reads currentPoints when the wait ends, not when the change was scheduled. At 4 points it
    /// destroys stage2, shows nomes[1], switches the mannequin to sprites[0] and enables stage3.
    /// </summary>
    IEnumerator espera(float wait){
        yield return new WaitForSeconds(wait);
        Debug.Log("a");
         if (currentPoints == 2)
         {
             Destroy(stage1);
             enunciado.text = nomes[0].Roupa;
             stage2.SetActive(true);   
         }
         else if (currentPoints == 4)
         {
             Destroy(stage2);
             enunciado.text = nomes[1].Roupa;
             imagem.sprite = sprites[0].Maneqq;
             stage3.SetActive(true);                   
         }
         else if (currentPoints == 6)
         {
             Destroy(stage3);
             enunciado.text = nomes[2].Roupa;
             stage4.SetActive(true);                   
         }
         else if (currentPoints == 8)
         {
             Destroy(stage4);
             enunciado.text = nomes[3].Roupa;
             stage5.SetActive(true);                   
         }
         else if (currentPoints == pointstoWin)
         {   
             win();
         }
        running = null;
         
    }

    public void AddPoints()
    {
        
        currentPoints += 1;
        Debug.Log(currentPoints);
        // Only one delayed stage change runs at a time; a new point stops the one still waiting.
        if (running != null){
            StopCoroutine(running);
            running = null;
        }

        if (currentPoints == 2)
        {
            running = StartCoroutine(espera(2f));
        }else if (currentPoints == 4)
        {
            running = StartCoroutine(espera(2f));
        }
        else if (currentPoints == 6)
        {
            running = StartCoroutine(espera(2f));
        }
        else if (currentPoints == 8)
        {
            running = StartCoroutine(espera(2f));
        }
        else if (currentPoints == pointstoWin)
        {
            // The final step uses no delay, so the win follows the last point without the
            // two-second pause.
            running = StartCoroutine(espera(0f));
       }
    }

    void win(){
        GameControl.instance.FinishGame(false);
       }

    /// <summary>
    /// Both sounds share one source, so a new clip cuts off the one that is playing.
    /// </summary>
    public void CorrectSound(){
       audio.clip = correct;
       audio.Play();
    }

    public void WrongSound(){
       audio.clip = wrong;
       audio.Play();
    }

}
