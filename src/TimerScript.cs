/*
 * Counts limitTime down each frame while started and not paused, mirroring it into minutes and
 * seconds for the display text and into circleLoader's fill. When limitTime reaches 0 unpaused, it
 * sets the game-over animator, sets ControllerQuestions.ended and calls the browser-side
 * FailedGame through the "__Internal" DllImport. The next frame sees ended and pauses, so the
 * failure runs once. ControllerQuestions.ended also pauses the timer when the quiz ends as a win.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;

public class TimerScript : MonoBehaviour
{
    public Animator lose;
    public bool startTimer;
    public float limitTime = 60;
    private float initialTimer;
    private float minutes;
    private float seconds;
    public float displayTime;

    public bool pauseTime;

    [DllImport("__Internal")]
    public static extern void FailedGame();

    public Text display;
    public CanvasGroup hud;
    public Image circleLoader;



    // Start is called before the first frame update
    void Start()
    {

        startTimer = true;
        lose = GameObject.Find("GameOverPanel").GetComponent<Animator>();
        initialTimer = limitTime;
        // The text begins with the digit 0 followed by two-digit minutes, so 90 s gives minutes 1
        // and seconds 30 and shows "001 30".
        minutes = Mathf.Floor(limitTime / 60);
        seconds = limitTime % 60;
        display.text = 0 + minutes.ToString("00") + " " + Mathf.RoundToInt(seconds).ToString("00");

    }
    // Update is called once per frame
    void Update()
    {
        if (ControllerQuestions.ended)
        {
            pauseTime = true;
        }
        if (limitTime <= 0 && pauseTime == false)
        {
            lose.SetBool("done", true);
            ControllerQuestions.ended = true;
            FailedGame();// CHAMA METODO JAVA SCRIPT DO BROWSER
        }
        if (startTimer == true && pauseTime == false)
        {
            Timer();
            // limitTime stops decreasing on the first frame it is at or below 0, so it can end
            // slightly negative.
            if (limitTime > 0)
            {
                limitTime -= Time.deltaTime;
                seconds -= Time.deltaTime;
            }


            display.text = 0 + minutes.ToString("00") + " " + Mathf.RoundToInt(seconds).ToString("00");
            CircleAnimation();
        }
    }
    public void StartTimer()
    {
        startTimer = true;
    }

    public void PauseTimer(bool change = true)
    {
        pauseTime = change;
    }
    /// <summary>
    /// Restores the starting time and recomputes minutes and seconds. The pause and start flags are
    /// left unchanged.
    /// </summary>
    public void ResetTimer()
    {
        limitTime = initialTimer;
        minutes = Mathf.Floor(limitTime / 60);
        seconds = limitTime % 60;
    }

    /// <summary>
    /// Rolls seconds into minutes: when seconds reaches 0 with minutes left, seconds becomes 59 and
    /// a minute is dropped, so 1:00 goes to 0:59. At 0:00 both are clamped to 0.
    /// </summary>
    void Timer()
    {
        if (seconds <= 0)
        {
            if (minutes > 0)
            {
                seconds = 59;
                minutes -= 1;
            }
            else
            {
                minutes = 0;
                seconds = 0;
            }
        }
    }
    void CircleAnimation()
    {
        if (circleLoader!=null)
        {
            // The fraction of the starting time left, from 1 down to 0. With 60 s and 15 s left it
            // is 0.25.
            circleLoader.fillAmount = limitTime / initialTimer;
        }
    }
}
