/*
 * Tracks which country point on the globe is in focus, using trigger contacts with objects on the
 * "PointCountry" layer. On entry it stores the point, hands its movie and info to
 * Controller_Game_Globe, and starts enteredPoint, which waits for the mouse button to be released
 * and then turns the sphere toward the point's rotation while the point stays in focus. While the
 * sphere is within 2 degrees of that rotation on every axis the canvas "point" bool is on.
 * Video_Controller calls EndedWatching when a video ends, which marks the focused point as
 * watched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FocusObject : MonoBehaviour
{
    bool inPoint;

    PointLookAt thisTimePoint;

    public Material blue;

    public static FocusObject instance;
    private void Awake()
    {
        instance = this;
    }

    private void OnTriggerEnter(Collider collision)
    {
        if(collision.gameObject.layer == LayerMask.NameToLayer("PointCountry")){
            inPoint = true;
            thisTimePoint = collision.gameObject.GetComponentInChildren<PointLookAt>();
            Controller_Game_Globe controller = Controller_Game_Globe.instance;
            controller.movie = thisTimePoint.movie;
            controller.SetInfo(thisTimePoint.bandeira, thisTimePoint.nome, thisTimePoint.watchedThis);
            // Only the newest point's coroutine keeps running, so a point entered earlier no
            // longer steers the sphere.
            StopAllCoroutines();
            StartCoroutine(enteredPoint(collision.transform, thisTimePoint.thisRot));
        }
    }
    public void EndedWatching()
    {
        thisTimePoint.watchedThis = true;
        thisTimePoint.ChangeMaterial(blue);
        GameObject.Find("VisitarTxt").GetComponent<Text>().text = "Visit country again";
    }

    private void OnTriggerExit(Collider other)
    {
        // Only the point in focus clears it; an overlapping neighbour may have entered first.
        if (other.gameObject.layer == LayerMask.NameToLayer("PointCountry") && other.gameObject.GetComponentInChildren<PointLookAt>() == thisTimePoint)
        {
            inPoint = false;
            thisTimePoint = null;
        }
    }

    IEnumerator enteredPoint(Transform tr, Vector3 target)
    {
        Debug.Log("Entered");

        // While the player is still dragging nothing turns; if the point leaves focus during the
        // drag, the coroutine ends without turning.
        while (Input.GetMouseButton(0))
        {
            if (!inPoint)
            {
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
        Transform sphere = GameObject.Find("Sphere").transform;

        RotateGlobo rot = RotateGlobo.instance;
        bool state = false;
        while (inPoint)
        {
            if (rot.mouseOn)
            {
                // Each physics step covers 9% of the remaining angle, so the turn slows as the
                // sphere nears the target.
                sphere.rotation = Quaternion.Lerp(sphere.rotation, Quaternion.Euler(target), .09f);
            }
            else
            {
                sphere.rotation = Quaternion.Lerp(sphere.rotation, Quaternion.Euler(target), .09f);
            }

            // eulerAngles returns values in 0 to 360, so a difference near 360 is also a match:
            // with target x 0 and sphere x 359, the difference is 359, which verifyValue accepts.
            float valueX = sphere.rotation.eulerAngles.x - target.x;
            float valueY = sphere.rotation.eulerAngles.y - target.y;
            float valueZ = sphere.rotation.eulerAngles.z - target.z;

            if (verifyValue(valueX) && verifyValue(valueY) && verifyValue(valueZ))
            {
                if (!state)
                {
                    // state makes the animator change only when alignment is gained or lost, not
                    // on every step.
                    GameObject.Find("CanvasGame").GetComponent<Animator>().SetBool("point", true);
                    state = true;
                }
            }
            else
            {
                if (state)
                {
                    GameObject.Find("CanvasGame").GetComponent<Animator>().SetBool("point", false);
                    state = false;
                }
            }

            yield return new WaitForFixedUpdate();
        }
        // Reached when the point leaves focus, so the prompt is hidden whatever its last state
        // was.
        GameObject.Find("CanvasGame").GetComponent<Animator>().SetBool("point", false);
        Debug.Log("Exit");
    }

    /// <summary>
    /// Accepts an absolute difference under 2 or over 358 degrees: -1.5 becomes 1.5 and is
    /// accepted, while 5 is rejected.
    /// </summary>
    private bool verifyValue(float value)
    {
        if(value < 0)
        {
            value *= -1;
        }
        if(value > 358 || value < 2)
        {
            return true;
        }
        return false;
    }
}
