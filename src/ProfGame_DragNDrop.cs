/*
 * Answer image the player drags onto a target area. FollowMouse puts it at the pointer and grows
 * it toward 1.25 scale. GoBackToPosition reports a right answer if the image was dropped high
 * enough; otherwise it resets position and scale.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ProfGame_DragNDrop : MonoBehaviour
{
    public bool rightOne;


    public void Clicked()
    {
        Debug.Log("Clicked");
    }

    public void FollowMouse()
    {

        transform.position = Input.mousePosition;
        // Scale grows by one unit per second until it reaches 1.25, then is held there. At 60 fps
        // that is about 0.017 per call.
        if(transform.localScale.x < 1.25f)
            transform.localScale += new Vector3(1, 1, 1) * Time.deltaTime;
        else
            transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);

        Debug.Log(transform.localPosition.y);

    }

    public void GoBackToPosition()
    {
        // A local y above 225 counts as dropped in the answer area. The right image stays there; a
        // wrong one is reset as if it had fallen short.
        if (transform.localPosition.y > 225)
        {
            if (rightOne)
            {
                Debug.Log("Right");
                ProfGame_GameController.instance.AnsweredRight();

            }
            else
            {
                transform.localPosition = Vector3.zero;
                transform.localScale = new Vector3(1, 1, 1);

            }
        }
        else
        {
            transform.localPosition = Vector3.zero;
            transform.localScale = new Vector3(1, 1, 1);

        }
    }


}
