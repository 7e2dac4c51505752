/*
 * Wires the Button on this object so that each click logs and then reloads the scene at build
 * index 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class JPB_ReplayButton : MonoBehaviour
{
    Button thisBtn;
    void Awake()
    {
        thisBtn = GetComponent<Button>();
        thisBtn.onClick.AddListener(Replay);  
    }

    void Replay()
    {
        Debug.Log("click");
        SceneManager.LoadScene(0);
    }
}
