/*
 * Lets a clothing piece be dragged with the mouse and snapped onto its target. A good drop plays
 * the correct sound, locks the piece and adds a point; a bad one sends the piece back with the
 * wrong sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class CtrlMSRoupas : MonoBehaviour
{
    public GameObject correctForm;
    private bool moving;
    private bool finish;
    private float startPosX;
    private float startPosY;
	Vector3 resetposition;
	public CckW cck;

    void Start(){
		resetposition = transform.localPosition;
		
		cck = GameObject.Find("Game").GetComponent<CckW>();
    }

    void Update()  
    {
        if (!finish && moving)
        {
            Vector3 tmPos = Input.mousePosition;
            tmPos = Camera.main.ScreenToWorldPoint(tmPos);
            gameObject.transform.localPosition = new Vector3(tmPos.x - startPosX, tmPos.y - startPosY, gameObject.transform.localPosition.z);
        }
    }

    void OnMouseDown() 
    {
        Debug.Log("Apertou");
        if(Input.GetMouseButtonDown(0))
        {
            Vector3 tmPos = Input.mousePosition;
            tmPos = Camera.main.ScreenToWorldPoint(tmPos);
            // Stores the offset between the cursor and the piece, so the grabbed point stays under
            // the cursor while Update moves the piece.
            startPosX = tmPos.x - transform.localPosition.x;
            startPosY = tmPos.y - transform.localPosition.y;
            moving = true;
        }
    }

    void OnMouseUp() 
    {
        moving = false;
        // Accepts a drop within 3 units of the target's local position on each axis, and only
        // while the target is active. A piece at (10.5, 2) over a target at (8, 4) is off by 2.5
        // and 2, so it snaps.
        if(Mathf.Abs(transform.localPosition.x - correctForm.transform.localPosition.x) <= 3 && Mathf.Abs(transform.localPosition.y - correctForm.transform.localPosition.y) <= 3 && correctForm.active)
        {
            transform.position = new Vector3(correctForm.transform.position.x, correctForm.transform.position.y, correctForm.transform.position.z);
            Destroy(GetComponent<PolygonCollider2D>());
			cck.CorrectSound();
            finish = true;
            GameObject.Find("Game").GetComponent<CckW>().AddPoints();
        }
        else
        {
            transform.localPosition = new Vector3(resetposition.x, resetposition.y, resetposition.z);
			cck.WrongSound();
        }
	}
 
}
