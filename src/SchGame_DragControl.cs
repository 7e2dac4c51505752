/*
 * Makes a UI label draggable and returns it to a resting point when released. StartDragging,
 * FollowMouse and EndDragging are the public entry points for the start, move and end of a drag.
 * Once havebeenSet is true, the label no longer drags. GetBigger grows the label while it is held
 * and shrinks it afterwards, and GoBackCor glides it to startingPos, which a drop slot may have
 * replaced.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SchGame_DragControl : MonoBehaviour
{
    public Vector3 startingPos;
    bool goingBack;
    public bool havebeenSet;
    public string className;
    private bool drag;

    Transform originalParent;

    void Start()
    {
        startingPos = transform.position;
        originalParent = transform.parent;
    }

    public void StartDragging()
    {
        if (havebeenSet)
            return;
        // Raycasts are switched off so pointer events reach the slot under the label, letting that
        // slot receive the drop.
        GetComponentInChildren<Text>().raycastTarget = false;
        GetComponent<Image>().raycastTarget = false;
        transform.SetParent(transform.parent.parent);
        drag = true;
        StartCoroutine(GetBigger());
    }
    public void FollowMouse()
    {
        if (goingBack || havebeenSet)
            return;
        transform.position = Input.mousePosition;
    }
    public void EndDragging()
    {
        StartCoroutine(GoBackCor());
        drag = false;
    }

    IEnumerator GetBigger()
    {
        while (transform.localScale.x < 1.2f && drag)
        {
            // Grows 0.7 per second: from scale 1, reaching the 1.2 target takes about 0.29 s.
            transform.localScale += new Vector3(0.7f, 0.7f, 0f) * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        while (drag)
        {
            yield return new WaitForEndOfFrame();
        }
        while (transform.localScale.x > 1)
        {
            transform.localScale -= new Vector3(0.8f, 0.8f, 0f) * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    IEnumerator GoBackCor()
    {
        // Waits one frame so a drop handled on the same release has already set havebeenSet and
        // startingPos.
        yield return new WaitForEndOfFrame();
        if (!havebeenSet)
        {
            GetComponentInChildren<Text>().raycastTarget = true;
            GetComponent<Image>().raycastTarget = true;
            transform.SetParent(originalParent);
        }
        goingBack = true;
        while (Vector2.Distance(transform.position, startingPos) > 10)
        {
            transform.position = Vector3.Lerp(transform.position, startingPos, 10 * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        transform.position = startingPos;
        goingBack = false;
    }
}
