/*
 * Shows the lesson name and description stored in PlayerPrefs under "NomeAula" and "Desc" in the
 * first and second child Text components.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartControl : MonoBehaviour {
    // Use this for initialization
    void Start()
    {
        var txts = GetComponentsInChildren<Text>();
        txts[0].text = PlayerPrefs.GetString("NomeAula");
        txts[1].text = PlayerPrefs.GetString("Desc");

    }

}
