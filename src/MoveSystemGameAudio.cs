/*
 * Lets the player drag a piece with the mouse and snap it onto its outline. OnMouseDown records
 * the offset between cursor and piece, and Update keeps that offset while the button is held.
 * OnMouseUp either snaps the piece onto correctForm and gives the Check object a point, or sends
 * the piece back to its start. After a snap the piece is locked, and two seconds later both piece
 * and outline are hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveSystemGameAudio : MonoBehaviour
{
    public GameObject correctForm;
    bool moving = false;
    bool finish = false;

    float startPosX;
    float startPosY;
    Vector3 resetposition;

    void Start()
    {
        // Saved once, so every missed drop returns the piece here.
        resetposition = transform.localPosition;

    }

    // Update is called once per frame
    void Update()
    {
        if (finish == false)
        {
            if (moving)
            {
                Vector3 temp = Input.mousePosition;

                temp = Camera.main.ScreenToWorldPoint(temp);

                // Cursor position minus the stored offset keeps the grab point under the cursor. z
                // is left as it is.
                gameObject.transform.localPosition = new Vector3(temp.x - startPosX, temp.y - startPosY, gameObject.transform.localPosition.z);


            }
        }
       
    }
       

    private void OnMouseDown()
    {

        Debug.Log("Apertou");
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 temp = Input.mousePosition;

            temp = Camera.main.ScreenToWorldPoint(temp);

            // Example: cursor at x 5 over a piece at x 3 gives an offset of 2, so while dragging
            // the piece sits at cursor x minus 2.
            startPosX = temp.x - this.transform.localPosition.x;
            startPosY = temp.y - this.transform.localPosition.y;

            moving = true;

        }


    }

    private void OnMouseUp()
    {

        moving = false;
        if (finish) return;

        // Within 3 units on both axes counts as a hit. The outline must still be active, so an
        // outline that has been hidden cannot take another piece.
        if (Mathf.Abs(this.gameObject.transform.localPosition.x - correctForm.transform.localPosition.x) <= 3 &&
            Mathf.Abs(this.gameObject.transform.localPosition.y - correctForm.transform.localPosition.y) <= 3
            && correctForm.active)
        {
            // Snapping copies the outline's world position, including z.
            transform.position = new Vector3(correctForm.transform.position.x, correctForm.transform.position.y, correctForm.transform.position.z);

            finish = true;
            GameObject.Find("Check").GetComponent<CheckGameAudio>().AddPoints();
            StartCoroutine(NextCountry(2f));
        }
        else
        {
            // A miss puts the piece back at the local position saved in Start.
            gameObject.transform.localPosition = new Vector3(resetposition.x, resetposition.y, resetposition.z);
        }

    }

    IEnumerator NextCountry(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        correctForm.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
