using UnityEngine;

public class JPB_TurnShowerBehaviour : MonoBehaviour
{
    GameObject thisGo;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
