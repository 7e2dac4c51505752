/*
 * Forwards start, reset, pause and resume calls to the TimerScript on the object named "Counter".
 * That timer is found in Start, which replaces any value set in the inspector.
 */
using UnityEngine;

public class TimerSpy : MonoBehaviour
{
    public TimerScript timer;

    // Start is called before the first frame update
    void Start()
    {
        timer = GameObject.Find("Counter").GetComponent<TimerScript>();
    }

    public void StartTimer()
    {
        timer.startTimer = true ;
    }
    public void RestartTimer()
    {
        timer.ResetTimer();
    }
    public void PauseTimer()
    {
        timer.PauseTimer();
    }
    public void ResumeTimer()
    {
        timer.PauseTimer(false);
    }
}
