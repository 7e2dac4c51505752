/*
 * Marks where the player stands in the steps list. On Start it tints its Logo, YouHere and Click
 * children with the contrast colour, and StartClass forwards to StepsShow_Control.
 */
using UnityEngine;
using UnityEngine.UI;

public class Step_Player : MonoBehaviour
{
    private void Start()
    {
        transform.Find("Logo").GetComponent<Image>().color = StepsShow_Control.colorContrast;
        transform.Find("YouHere").GetComponent<Text>().color = StepsShow_Control.colorContrast;
        transform.Find("Click").GetComponent<Text>().color = StepsShow_Control.colorContrast;
    }
    public void StartClass()
    {
        StepsShow_Control.instance.StartClass();
    }
}
