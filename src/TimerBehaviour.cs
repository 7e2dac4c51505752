using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TimerBehaviour : MonoBehaviour
{
    public bool runTimer;
    public float defaultTimer = 30; // timer default
    public float timeRemaining = 30; 
    public Slider timeSlide; // Slider que controla o timer
    public static TimerBehaviour instance;

    Coroutine running;

    private void Awake()
    {
        instance = this;
    }

    public void StartTimer()
    {
         running = StartCoroutine(RunTimer());
    }

    public void StopTimer()
    {
        // Stopping the coroutine also skips the GameOver call at its end.
        runTimer = false;
        StopCoroutine(running);
    }

    public void ResetTimer()
    {
        timeRemaining = defaultTimer;
        UpdateTimer(1f);
    }

    public void UpdateTimer(float i) 
    {
        timeSlide.value = i;
    }

    /// <summary>
    /// Ticks once per real second. The slider shows remaining over default, for example 15/30 =
    /// 0.5.
    /// </summary>
    IEnumerator RunTimer() 
        /// Coroutine que atualiza o timer, se chamar o coroutine e nao alterar "runtimer" para false, o coroutine vai terminar a contagem do timer.
    {
        ResetTimer();
        runTimer = true;
        for (float i = timeRemaining; i >= 0; i--)
        {
            // Breaking here still reaches GameOver below.
            if (!runTimer)
            {
                break;
            }
            yield return new WaitForSecondsRealtime(1f);
            timeRemaining--;
            UpdateTimer(timeRemaining / defaultTimer);
        }
        MemoryManager.instance.GameOver();
    }
}
