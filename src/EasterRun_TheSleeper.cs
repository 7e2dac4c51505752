/*
 * Retires the current chunk whenever its trigger touches a Ground-tagged collider.
 */
using UnityEngine;

public class EasterRun_TheSleeper : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == "Ground")
        {
            EasterRun_ChunkMaster.instance.DeactivateChunk();
        }
    }
}
