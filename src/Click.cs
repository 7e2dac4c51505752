/*
 * Drives recording on a parent Conversation from a UI element. Pressing starts recording and shows
 * the click sprite, and releasing stops it and shows the not sprite. StartRecord and StopRecord
 * start and stop recording the same way but leave the sprite unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class Click : MonoBehaviour
{
    public Conversation conversation;
    Image thisRenderer;
    public Sprite click, not;

    void Start()
    {
        // Overwrites any Inspector value with the nearest Conversation on this object or its
        // parents.
        conversation = GetComponentInParent<Conversation>();
        thisRenderer = GetComponent<Image>();
    }

    void OnMouseDown()
    {
        conversation.StartRecording();
        thisRenderer.sprite = click;
    }
    public void StartRecord()
    {
        conversation.StartRecording();
    }
    public void StopRecord()
    {
        conversation.StopRecording(false);
    }
    void OnMouseUp()
    {
        conversation.StopRecording(false);
        thisRenderer.sprite = not;
    }

    void OnMouseOver()
    {
        Debug.Log("A");
    }
}
