/*
 * Holds one level segment: measures it by its Ground sprite and re-enables any eggs collected in
 * it so the segment can be reused.
 */
using System.Collections.Generic;
using UnityEngine;

public class EasterRun_Chunk : MonoBehaviour
{
    SpriteRenderer ground;

    List<EasterRun_Coin> coins = new List<EasterRun_Coin>();

    public void Awake()
    {
        ground = transform.Find("Ground").GetComponent<SpriteRenderer>();
        // Only coins present at Awake are tracked; includes only active ones, since
        // GetComponentsInChildren skips inactive children by default.
        coins.AddRange(GetComponentsInChildren<EasterRun_Coin>());
    }
    

    /// <summary>
    /// Returns half-size extents, so callers double x to get the full width.
    /// </summary>
    public Vector3 GetSize()
    {
        return ground.bounds.extents;
    }

    /// <summary>
    /// Only collected (inactive) coins are turned back on and reset to their start pose.
    /// </summary>
    public void ReactivateAll()
    {

        

        if(coins.Count > 0)
        {
            foreach (EasterRun_Coin c in coins)
            {
                if (!c.gameObject.activeInHierarchy)
                {
                    c.gameObject.SetActive(true);
                    c.Reset();
                }
            }
        }
    }
}
