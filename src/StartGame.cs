using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour
{
    public Button thisBtn;

    // Start is called before the first frame update
    void Start()
    {
        thisBtn = GetComponent<Button>();
        thisBtn.onClick.AddListener(HandleClick);
    }

    void HandleClick()
    {
        // Loads build index 1 and replaces the current scene, so the scene order in the build
        // matters.
        SceneManager.LoadSceneAsync(1, LoadSceneMode.Single);
    }
}
