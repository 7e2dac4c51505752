/*
 * Turns the globe by mouse drag. On a press it makes this object the parent of the Sphere and
 * rotates it by the cursor's movement since the press. On release, or when canMove turns false, it
 * gives the Sphere back to "Game" and resets its own rotation. timePoint counts how long the
 * button is held, which Controller_Game_Globe uses to tell a click from a drag.
 */
using System.Collections;
using UnityEngine;

public class RotateGlobo : MonoBehaviour
{
    public bool mouseOn;

    public static RotateGlobo instance;

    public static float timePoint;
    private void Awake()
    {
        instance = this;
    }
    void Update()
    {
        if (!Controller_Game_Globe.canMove)
        {
            // While the camera pans, presses are ignored and timePoint does not grow.
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            mouseOn = true;
            StartCoroutine(RotateGloboCor());
        }
        if (Input.GetMouseButton(0))
        {
            timePoint += Time.deltaTime;
        }
        if (Input.GetMouseButtonUp(0))
        {
            mouseOn = false;
            timePoint = 0;
        }
    }

    private IEnumerator RotateGloboCor()
    {
        Transform globo = GameObject.Find("Sphere").transform;
        globo.parent = transform;
        Vector2 mouseposStart = (Vector2)Input.mousePosition;
        Vector3 rotation = transform.rotation.eulerAngles;

        int ymultiplier = 1;

        // The vertical drag direction flips with the pivot's z angle, so an upward drag turns the
        // globe the same way on screen.
        if (transform.rotation.eulerAngles.z < 100)
        {
            ymultiplier = -1;
        }

        while (mouseOn)
        {
            if (!Controller_Game_Globe.canMove)
            {
                mouseOn = false;
                break;
            }

            Vector2 mouseposEnd = (Vector2)Input.mousePosition;
            Vector2 value = mouseposStart - mouseposEnd;
            // Six pixels of drag give one degree, so a 60-pixel horizontal drag turns the globe 10
            // degrees around y.
            value /= 6;
            transform.rotation = Quaternion.Euler(rotation + new Vector3(value.y * ymultiplier, value.x, 0));

            yield return new WaitForEndOfFrame();
        }
        // The Sphere is moved back before the pivot is reset, so it keeps the rotation it was
        // dragged to.
        globo.parent = GameObject.Find("Game").transform; 
        transform.rotation = Quaternion.Euler(Vector3.zero);
    }
}
