/*
 * Loads the scene at build index 1 asynchronously, replacing every open scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LGB_AdvanceScene : MonoBehaviour
{
    public void ChangeScene()
    {
        SceneManager.LoadSceneAsync(1, LoadSceneMode.Single);
    }
}
