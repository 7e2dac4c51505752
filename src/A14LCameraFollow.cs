/*
 * Each frame the camera eases toward the followed transform, offset two units right and ten back,
 * with a 0.15 second smoothing time.
 */
using UnityEngine;

public class A14LCameraFollow : MonoBehaviour
{
    public Transform toFollow;
    private Vector3 speed;

    private void Awake()
    {
        speed = Vector3.zero;
    }

    private void Update()
    {
        Vector3 offSet = new Vector3(2, 0, -10);

        transform.position = Vector3.SmoothDamp(transform.position, toFollow.position + offSet, ref speed, 0.15f);
    }
}
