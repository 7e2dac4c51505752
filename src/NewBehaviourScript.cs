/*
 * Empty MonoBehaviour: Start and Update have no body, so attaching it does nothing.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
