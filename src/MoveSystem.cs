/*
 * Makes a piece draggable with the mouse and checks whether it is dropped on its correctForm.
 * OnMouseDown stores the offset between the cursor and the piece, Update moves the piece with the
 * cursor while moving is set, and OnMouseUp either snaps and scores the piece or sends it back to
 * its start. After a snap it adds a point on the "Check" object's CheckWIn, shows the country
 * text, plays the sound, and after 4 seconds swaps to nextCountry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoveSystem : MonoBehaviour
{
    public GameObject correctForm;
    public GameObject nextCountry;

    private bool moving;
    private bool finish = false;
    private float startPosX;
    private float startPosY;

    public Text texto;
    public string pais;

    Vector3 resetposition;

    AudioSource audio;
    
    void Start()
    {
        // The start position is saved in local space, the same space used when dragging and
        // resetting.
        resetposition = transform.localPosition;
        audio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    private void Update()
    {
        if (!finish)
        {
            if (moving)
            {
                Vector3 pos = Input.mousePosition;
                // The stored offset is subtracted so the piece keeps its grab point instead of
                // jumping its centre to the cursor.
                pos = Camera.main.ScreenToWorldPoint(pos);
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
            startPosX = pos.x - transform.localPosition.x;
            startPosY = pos.y - transform.localPosition.y;
            moving = true;
        }
    }
    void OnMouseUp()
    {
        moving = false;
        if (finish) return;
        // Both axes must be within 3 units and the target active: a piece at (10, 5) drops onto a
        // form at (12, 7), but not onto one at (14, 5).
        if (Mathf.Abs(transform.localPosition.x - correctForm.transform.localPosition.x) <= 3.0f && Mathf.Abs(transform.localPosition.y - correctForm.transform.localPosition.y) <= 3.0f && correctForm.active)
        {
            transform.position = new Vector3(correctForm.transform.position.x, correctForm.transform.position.y, correctForm.transform.position.z);
            // Stops further dragging and scoring once the piece has snapped.
            finish = true;
            GameObject.Find("Check").GetComponent<CheckWIn>().AddPoints();

            texto.text = "I am from " + pais;
            audio.Play();

            StartCoroutine(NextCountry(4f));
        }
        else
        {
            // A miss puts the piece back where it was when the scene started.
            transform.localPosition = new Vector3(resetposition.x, resetposition.y, resetposition.z);
        }
    }

    //Go to next country after certain time
    IEnumerator NextCountry(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // The delay leaves the text and sound on screen before this pair is hidden and the next
        // one shown.
        correctForm.SetActive(false);
        gameObject.SetActive(false);
        nextCountry.SetActive(true);
    }
}
