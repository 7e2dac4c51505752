/*
 * Hazard that kills the player on contact and stops the camera following.
 */
using UnityEngine;

public class EasterRun_Spike : MonoBehaviour
{

    public void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == "Player")
        {
            //Destroy Player
            EasterRun_Player.instance.Die();
            EasterRun_CameraFollow.instance.CanFollow(false);
        }
    }
}
