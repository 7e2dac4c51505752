/*
 * Builds the step list shown before a class starts. It first tints its panel with the shared
 * static colours and waits until GeneralScript and ReadingFile report ready. It then creates one
 * modelSteps entry per stage in general.etapa, unlocking those up to general.minExercises, or all
 * of them when the class is complete or the user type is not 0. The player marker is parented to
 * the entry at minExercises. SetPlayerPos stores that index in selectedStep, and StartClass writes
 * it back to GeneralScript before starting video downloads and closing the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;

public class StepsShow_Control : MonoBehaviour
{
    /// <summary>
    /// Read in Start and SetStepShowInfo, so they must be assigned before this object starts; unset
    /// Color fields are transparent black.
    /// </summary>
    public static Color colorToShow, colorDark, colorContrast;

    public GameObject modelSteps;
    public Sprite spriteFirst;
    public List<ClassTypes> classTypes;
    public ClassTypes standardType;

    [System.Serializable]
    public class ClassTypes
    {
        public string nameOnBank, nameToShow;
        public Sprite logo;
    }

    public static StepsShow_Control instance;

    private void Awake()
    {
        // A later Awake on another copy replaces this static reference.
        instance = this;
    }

    private void Start()
    {
        GetComponent<Image>().color = colorToShow;
        // When APIMenu.licaodecasa is true the skip button is removed; otherwise it stays and is
        // tinted with colorContrast. Either branch throws if no child named BtnSkipSteps exists.
        if (APIMenu.licaodecasa)
        {
            Destroy(transform.Find("BtnSkipSteps").gameObject);
        }
        else
        {
            transform.Find("BtnSkipSteps").GetComponent<Image>().color = colorContrast;
        }
        // Shows the lesson name stored under the PlayerPrefs key NomeAula, or an empty string when
        // the key is unset.
        SetStepShowInfo(PlayerPrefs.GetString("NomeAula"));
        StartCoroutine(CreateSteps());
    }

    /// <summary>
    /// Copies selectedStep into minExercises before SetSlider and the downloads run, so both see
    /// the step the marker is on. The panel is destroyed one second after the closeStep trigger
    /// fires.
    /// </summary>
    public void StartClass()
    {
        GeneralScript GeneralObj = GeneralScript.instance;
        GeneralObj.minExercises = selectedStep;
        GeneralObj.SetSlider();
        GeneralObj.StartDownloadVideosVoid();

        GameObject.Find("Canvas").GetComponent<Animator>().SetTrigger("closeStep");
        Destroy(gameObject, 1.0f);
    }

    void SetStepShowInfo(string name)
    {
        Text txtAula = GameObject.Find("NomeAulaSteps").GetComponent<Text>();
        txtAula.GetComponent<Text>().text = name;
        txtAula.color = colorContrast;
        GameObject.Find("Description").GetComponent<Text>().color = colorDark;
    }

    IEnumerator CreateSteps()
    {
        Transform tr = GameObject.Find("ContentSteps").transform;
        GeneralScript general = GeneralScript.instance;
        // Waits frame by frame for GeneralScript's steps and a non-zero completed value, then for
        // ReadingFile.canGo; if these never change, no entries are ever built.
        while (!general.stepsReady || general.completed == 0)
        {
            yield return new WaitForEndOfFrame();
        }
        while (!ReadingFile.instance.canGo)
        {
            yield return new WaitForEndOfFrame();
        }
        bool completed = false;
        // completed equal to 2, or any user type other than 0, unlocks every step.
        if (general.completed == 2 || ReadingFile.instance.userType != 0)
        {
            completed = true;
        }
        // Example: with minExercises 2 and completed false, step 0 and steps 1 and 2 are unlocked,
        // the marker moves to step 2, and steps 3 onward are locked.
        for (int i = 0; i < general.etapa.Length; i++)
        {
            GameObject step = Instantiate(modelSteps, tr);
            Step_Control StepControl = step.GetComponent<Step_Control>();
            string desc = general.etapa[i].description;
            ClassTypes thisType = SearchForType(general.etapa[i].type);
            // Step 0 is always unlocked and is the only one given spriteFirst.
            if (i == 0)
            {
                StepControl.SetInfo(desc, thisType.nameToShow, true, i, spriteFirst);
                if (i == general.minExercises)
                {
                    SetPlayerPos(step.transform, i);
                }

            }
            else
                if (general.minExercises >= i || completed)
            {
                StepControl.SetInfo(desc, thisType.nameToShow, true, i, null);
                // The marker moves only where i equals minExercises; if that index is past the
                // last step, selectedStep keeps its previous value (0 by default).
                if (i == general.minExercises)
                {
                    SetPlayerPos(step.transform, i);
                }
            }
            else
            {
                StepControl.SetInfo(desc, thisType.nameToShow, false, i, null);
            }
            StepControl.SetImageForStep(thisType.logo);

            // An unscaled 0.1 s pause between entries makes them appear one at a time, even while
            // timeScale is 0.
            yield return new WaitForSecondsRealtime(0.1f);
        }
    }

    public RectTransform objPlayer;
    private int selectedStep;

    /// <summary>
    /// Restarts the marker animation, reparents the marker under the given step and places it at
    /// (-45, 5) in that step's anchor space; pos becomes the step StartClass will use.
    /// </summary>
    public void SetPlayerPos(Transform parent, int pos)
    {
        objPlayer.GetComponent<Animator>().SetTrigger("restart");
        objPlayer.SetParent(parent);
        objPlayer.anchoredPosition = new Vector2(-45, 5);
        selectedStep = pos;
    }

    /// <summary>
    /// Linear search that returns the first entry whose nameOnBank matches; unknown types are
    /// logged and fall back to standardType.
    /// </summary>
    public ClassTypes SearchForType(string type)
    {
        foreach (ClassTypes thisType in classTypes)
        {
            if (thisType.nameOnBank == type)
            {
                return thisType;
            }
        }
        Debug.Log("Activity of type " + type + " not in database");
        return standardType;
    }

    /// <summary>
    /// Adds the SkipEtapa prefab from Resources/Class as a child of this panel; if the prefab is
    /// absent, Load returns null and Instantiate throws.
    /// </summary>
    public void SkipStep()
    {
        Instantiate(Resources.Load<GameObject>("Class/SkipEtapa"), transform);
    }
}
