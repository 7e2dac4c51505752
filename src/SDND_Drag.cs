/*
 * Placeholder behaviour: Start and Update are empty, so it has no effect.
 */
using UnityEngine;

using UnityEngine.EventSystems;

public class SDND_Drag : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
