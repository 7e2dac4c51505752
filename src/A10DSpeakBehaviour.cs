/*
 * A chat bubble that shows text, points its arrow toward the speaker and replays its clip through
 * A10D1AudioSystem when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class A10DSpeakBehaviour : MonoBehaviour, IPointerClickHandler
{
    public Text chatText;
    public GameObject leftArrow, rightArrow;

    public AudioClip thisClip;

    public void Setup(string txt, bool isLeft, AudioClip receivedAC, bool isLoc)
    {
        if (txt.Length > 46)
        {
            // Integer division adds 25 units of height per full 46 characters, so 100 characters
            // give 100/46 = 2 and a height of 150.
            float extra = txt.Length / 46;
            float sum = 25f * extra;
            GetComponent<RectTransform>().sizeDelta = new Vector2(900f, 100f + sum);
        }
        chatText.text = txt;
        // isLoc hides both arrows; otherwise only the arrow on the speaker's side stays.
        if (!isLoc)
        {
            if (isLeft)
            {
                rightArrow.SetActive(false);
            }
            else
            {
                leftArrow.SetActive(false);
            }
        }
        else
        {
            rightArrow.SetActive(false);
            leftArrow.SetActive(false);
        }
        thisClip = receivedAC;
    }

    public void ChangeText(string txt)
    {
        chatText.text = txt;
    }

    public void OnPointerClick(PointerEventData data)
    {
        A10D1AudioSystem.instance.PlayThisClip(thisClip);
    }

}
