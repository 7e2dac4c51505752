/*
 * Moves a setup flow through an array of CanvasGroup panels using animator triggers: "StartGame",
 * "Advance", "Alert" and "Ended" are set from button clicks and public methods. DoFadeOut hides
 * the panel being left and DoFadeIn shows the panel at currentStep, so the two must run in that
 * order. Other classes reach this object through the static instance. Awake also clears
 * GameControl's end flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class JPB_StepsManager : MonoBehaviour
{
    public int currentStep;
    public CanvasGroup[] steps;
    public Button startButton;
    public Button advanceButton;
    public Text[] winnersText;
    public Animator anim;
    public static JPB_StepsManager instance;


    private void Awake()
    {
        instance = this;
        anim = GetComponent<Animator>();
        startButton.onClick.AddListener(StartGameBtn);
        advanceButton.onClick.AddListener(AdvanceBtn);
        advanceButton.gameObject.SetActive(false);

        GameControl gc = GameObject.Find("GameControl").GetComponent<GameControl>();
        gc.ended = false;
        gc.finishedGame = false;
        gc.failedGame = false;
    }
    /// <summary>
    /// Advancing needs at least two teams in JPB_TeamController. With fewer, the "Alert" trigger
    /// fires and the step does not change.
    /// </summary>
    public void AdvanceBtn()
    {
        SoundPlayer.instance.PlaySFX(4);
        if (JPB_TeamController.instance.teams.Count >= 2)
        {
            NextStep();
        }
        else
        {
            anim.SetTrigger("Alert");
        }
    }
    public void StartGameBtn()
    {
        SoundPlayer.instance.PlaySFX(4);
        StartGame();
    }

    public void NextStep()
    {
        // Once currentStep equals steps.Length, no more "Advance" triggers are set.
        if (currentStep != steps.Length) anim.SetTrigger("Advance");
    }
    public void StartGame()
    {
        anim.SetTrigger("StartGame");
    }

    /// <summary>
    /// Increments first, then hides the panel at the old step. From step 2 it becomes 3 and hides
    /// steps[2].
    /// </summary>
    public void DoFadeOut()
    {
        currentStep++;
        CanvasGroup cg = steps[(currentStep - 1)];
        cg.blocksRaycasts = false;
        cg.interactable = false;
        cg.alpha = 0;
    }
    /// <summary>
    /// Shows the panel at the current step, which after DoFadeOut is the next one. currentStep must
    /// be below steps.Length.
    /// </summary>
    public void DoFadeIn()
    {
        CanvasGroup cg = steps[(currentStep)];
        cg.blocksRaycasts = true;
        cg.alpha = 1;
        cg.interactable = true;
    }
    public void AddStep()
    {
        currentStep++;
    }

    public void ToggleAdvButton()
    {
        advanceButton.gameObject.SetActive(!advanceButton.gameObject.activeSelf);
    }

    public void InitializeTEC()
    {
        JPB_TeamEditingController.instance.InitializeThis();
    }

    public void ShowPlayer()
    {
        
    }
    /// <summary>
    /// Forces currentStep to 3 whatever DoFadeOut left there, so the next DoFadeIn shows steps[3].
    /// </summary>
    public void PickAnotherQuesiton()
    {
        NextStep();
        DoFadeOut();
        currentStep = 3;
    }
    /// <summary>
    /// Plays song 1, fires "Ended" and sets GameControl's win flag.
    /// </summary>
    public void DeclareWinner()
    {
        SoundPlayer.instance.PlaySong(1);
        anim.SetTrigger("Ended");
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }

    public void PlaySound(int i)
    {
        SoundPlayer.instance.PlaySFX(i);
    }

    public void RunTimer()
    {

    }
}
