/*
 * Placeholder manager whose Start and Update do nothing when attached.
 */
using UnityEngine;

public class SDND_Manager : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
