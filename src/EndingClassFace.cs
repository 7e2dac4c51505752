/*
 * Puts the downloaded eye and cheek sprites on the ending face. Start launches a coroutine that
 * polls GeneralScript.hasdownloadedIitens once per frame. Only after that flag turns true does it
 * copy faceObjects.eyes onto both eye Images and faceObjects.cheek onto both cheek Images under
 * the Rosto child.
 */
using static TypesClass;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;

public class EndingClassFace : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(CorWaitForItens());
    }

    IEnumerator CorWaitForItens()
    {
        // One WaitForEndOfFrame instance is reused on every loop pass rather than allocated each
        // frame.
        WaitForEndOfFrame waiframe = new WaitForEndOfFrame();
        while (GeneralScript.instance.hasdownloadedIitens == false)
        {
            yield return waiframe;
        }

        GeneralScript.FaceObjects faceObjects = GeneralScript.instance.faceObjects;

        transform.Find("Rosto").Find("Left_Eye").GetComponent<Image>().sprite = faceObjects.eyes;
        // Right_Eye is nested under Left_Eye, and each cheek under an eye, so the lookups follow
        // that hierarchy.
        transform.Find("Rosto").Find("Left_Eye").Find("Right_Eye").GetComponent<Image>().sprite = faceObjects.eyes;
        transform.Find("Rosto").Find("Left_Eye").Find("Right_Eye").Find("Bochecha_Right").GetComponent<Image>().sprite = faceObjects.cheek;
        transform.Find("Rosto").Find("Left_Eye").Find("Bochecha").GetComponent<Image>().sprite = faceObjects.cheek;

    }


}
