using UnityEngine;

public class FinishedAudio : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Clears GameControl's end flags on start. An object named "GameControl" must be in the
        // scene.
        GameControl gC = GameObject.Find("GameControl").GetComponent<GameControl>();

        gC.ended = false;
        gC.finishedGame = false;
        gC.failedGame = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void win()
    {
        // Only finishedGame is set. The other flags are left as they are.
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }
}
