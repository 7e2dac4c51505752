/*
 * Keeps the camera locked at a fixed offset from a target (the Player-tagged object by default)
 * while following is enabled.
 */
using UnityEngine;

public class EasterRun_CameraFollow : MonoBehaviour
{
    public bool canFollow = true;
    public Transform toFollow;
    public static EasterRun_CameraFollow instance;

    /// <summary>
    /// Falls back to the object tagged Player only when no target was assigned in the Inspector.
    /// </summary>
    public void Awake()
    {
        instance = this;
        if (!toFollow)
            toFollow = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    }

    public void CanFollow(bool c)
    {
        canFollow = c;
    }



    public void Update()
    {
        if (canFollow)
            Follow(toFollow);
    }

    /// <summary>
    /// The velocity is recreated every call and the smooth time is 0.001 s, so the camera lands
    /// almost exactly on target position plus (5.7, 6.1, -10) each frame.
    /// </summary>
    public void Follow(Transform target)
    {
        Vector3 desiredPosition = new Vector3(5.7f, 6.1f, -10);

        Vector3 velocity = new Vector3(10, 0f, 0f);
        transform.position = Vector3.SmoothDamp(transform.position, target.position + desiredPosition, ref velocity, 0.001f);
    }
}
