/*
 * Door button tied to one question index. A click loads that question, swaps in the opened sprite
 * and disables the button, so each door opens only once.
 */
using UnityEngine;
using UnityEngine.UI;
public class OD_Door_Btn : MonoBehaviour
{
    public Sprite opened;
    Button thisBtn;

    int index;

    private void Awake()
    {
        if (!thisBtn)
        {
            thisBtn = GetComponent<Button>();
            thisBtn.onClick.AddListener(HandleClick);
        }
    }

    public void HandleClick()
    {
        OD_Question_Manager.instance.LoadQuestion(index);
        GetComponent<Image>().sprite = opened;
        thisBtn.interactable = false;
    }

    /// <summary>
    /// Called from OD_Question_Manager's Awake, which may run before this Awake, so the button is
    /// looked up here as well.
    /// </summary>
    public void SetupDoor(int n)
    {
        if (!thisBtn)
        {
            thisBtn = GetComponent<Button>();
            thisBtn.onClick.AddListener(HandleClick);
        }
        index = n;
    }

}
