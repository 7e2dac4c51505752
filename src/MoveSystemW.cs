/*
 * Works the same way as MoveSystem, letting a piece be dragged and snapped onto its correctForm,
 * but scores on the "Check" object's CheckWInWorld, shows no text and plays no sound. The swap to
 * nextCountry comes 2 seconds after a snap.
 */
using System.Collections;
using UnityEngine;

public class MoveSystemW : MonoBehaviour
{
    public GameObject correctForm;
    public GameObject nextCountry;

    private bool moving;
    private bool finish = false;
    private float startPosX;
    private float startPosY;

    Vector3 resetposition;

    void Start()
    {
        resetposition = transform.localPosition;
    }

    // Update is called once per frame
    private void Update()
    {
        if (!finish)
        {
            if (moving)
            {
                Vector3 pos = Input.mousePosition;
                pos = Camera.main.ScreenToWorldPoint(pos);
                // The piece only moves between a press and a release, and never again once finish
                // is set.
                gameObject.transform.localPosition = new Vector3(pos.x - startPosX, pos.y - startPosY,
                                                                gameObject.transform.localPosition.z);
            }
        }
    }

    void OnMouseDown()
    {
        Debug.Log("Apertou");
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 pos = Input.mousePosition;
            pos = Camera.main.ScreenToWorldPoint(pos);
            // The offset is kept so the grab point stays under the cursor while dragging.
            startPosX = pos.x - transform.localPosition.x;
            startPosY = pos.y - transform.localPosition.y;
            moving = true;
        }
    }
    void OnMouseUp()
    {
        moving = false;
        if (finish) return;
        // The test is on local positions, within 3 units on both x and y, and only against an
        // active correctForm.
        if (Mathf.Abs(transform.localPosition.x - correctForm.transform.localPosition.x) <= 3.0f && Mathf.Abs(transform.localPosition.y - correctForm.transform.localPosition.y) <= 3.0f && correctForm.active)
        {
            transform.position = new Vector3(correctForm.transform.position.x, correctForm.transform.position.y, correctForm.transform.position.z);
            // Setting finish stops Update from dragging the piece, and OnMouseUp from scoring it
            // again, after it has snapped.
            finish = true;
            GameObject.Find("Check").GetComponent<CheckWInWorld>().AddPoints();
            StartCoroutine(NextCountry(2f));
        }
        else
        {
            // A miss returns the piece to its local start position.
            transform.localPosition = new Vector3(resetposition.x, resetposition.y, resetposition.z);
        }
    }

    //Go to next country after certain time
    IEnumerator NextCountry(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        correctForm.SetActive(false);
        gameObject.SetActive(false);
        nextCountry.SetActive(true);
    }
}
