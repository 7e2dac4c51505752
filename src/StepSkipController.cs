/*
 * Lets a user jump to another step of the class. EnterPassword compares the typed text with a
 * fixed string. On a match it opens the panel through an Animator trigger and shows the current
 * step (index 0 at first): its description, type name and 1-based number. Otherwise the panel
 * destroys itself. AddValue moves through GeneralScript's step array, and SkipProgress stores the
 * chosen index in ApiClass before reloading "DoingClass".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;



public class StepSkipController : MonoBehaviour
{
    public InputField inputPassword;
    public Text txtNbr;
    public Text txtNomeEtapa;
    public Text txtTipo;

    int actualStep;

    GeneralScript general;

    void SetText()
    {
        txtNomeEtapa.text = general.etapa[actualStep].description;
        // general is assigned only in EnterPassword, so SetText and AddValue need a successful
        // password entry first.
        txtTipo.text = StepsShow_Control.instance.SearchForType(general.etapa[actualStep].type).nameToShow;
        txtNbr.text = (actualStep + 1).ToString();
    }
    public void AddValue(int add)
    {
        int goThere = actualStep + add;
        // With 5 steps and step 4 shown, AddValue(1) gives 5 and is ignored, leaving the text
        // unchanged.
        if (goThere >= 0 && goThere < general.etapa.Length)
        {
            actualStep = goThere;
            SetText();
        }
    }
    public void EnterPassword()
    {

        if (inputPassword.text == "SKIP_PASSWORD_PLACEHOLDER")
        {
            GetComponent<Animator>().SetTrigger("open");
            general = GeneralScript.instance;
            SetText();
        }
        else
        {
            Destroy(gameObject);
        }
    }
    #region Buttons
    public void CancelNQuit()
    {
        Destroy(gameObject);
    }
    public void SkipProgress()
    {
        StartCoroutine(SkipProgressCor());
    }
    IEnumerator SkipProgressCor()
    {
        var instanceApi = ApiClass.instance;
        //Update Their info

        Debug.Log("Updating");
        instanceApi.updateStep.actualexercise = actualStep;

        // Waits for updateStepClass to finish before loading the class scene.
        yield return StartCoroutine(instanceApi.updateStepClass());
        SceneManager.LoadSceneAsync("DoingClass", LoadSceneMode.Single);


    }


    #endregion
}
