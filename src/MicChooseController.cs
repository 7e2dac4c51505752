/*
 * One button in the microphone list. It shows the device index and switches sprite and text colour
 * when chosen, using GeneralScript.instance's sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class MicChooseController : MonoBehaviour
{
    public int thisIndexMic;

    /// <summary>
    /// The index is shown as the label and matches the button's place in GeneralScript's list.
    /// </summary>
    public void SetInfo(int thisMic)
    {
        thisIndexMic = thisMic;
        transform.Find("TxtMic").GetComponent<Text>().text = thisIndexMic.ToString();
    }

    public void ChooseThis()
    {
        GetComponent<Image>().sprite = GeneralScript.instance.micChosenOne;
        transform.Find("TxtMic").GetComponent<Text>().color = new Color(0.26f, 0.26f, 0.26f, 1);
    }

    public void UnChoose()
    {
        GetComponent<Image>().sprite = GeneralScript.instance.micNotChosenOne;
        transform.Find("TxtMic").GetComponent<Text>().color = Color.white;
    }
}
