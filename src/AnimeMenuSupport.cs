/*
 * Plays the enter-class transition: EnterClass stores the chosen card and its color, tints
 * ImgChangeScene and fires the enterClass trigger. ChangeScene forwards to the card stored by
 * EnterClass.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimeMenuSupport : MonoBehaviour {
    public static AnimeMenuSupport instance;
    public ClassControl classControl;
    void Awake () {
        instance = this;
	}
	
	public void EnterClass(ClassControl control, Color colorChange)
    {
        StepsShow_Control.colorToShow = colorChange;
        GameObject.Find("ImgChangeScene").GetComponent<Image>().color = colorChange;
        classControl = control;
        this.GetComponent<Animator>().SetTrigger("enterClass");

    }

    public void ChangeScene()
    {
        classControl.ChangeScene();
    }

    public void ExcludeFirstObject()
    {
        Destroy(GameObject.Find("HideText"));
    }
}
