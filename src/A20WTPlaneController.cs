using UnityEngine;

public class A20WTPlaneController : MonoBehaviour
{
    public static A20WTPlaneController instance;

    public Camera cToUse;

    bool isMoving;

    Vector2 startingSize;

    public void Awake()
    {
        // Taken as a Vector2, so the z scale is dropped.
        startingSize = transform.localScale;
    }

    public void Update()
    {
        MoveToPointSin();
        SineWaveSize();
    }

    /// <summary>
    /// Adds to the current position every frame, so the motion accumulates and depends on frame
    /// rate.
    /// </summary>
    public void MoveToPointSin()
    {

        Vector2 worldPos = transform.position;
        


        var sin = Mathf.Sin(Time.time);

        transform.position = worldPos + (Vector2)transform.right * -1 * sin;
    }

    /// <summary>
    /// Scale swings by ±1 around the start, e.g. (2,2) ranges from (1,1) to (3,3). The z scale is
    /// set to 0.
    /// </summary>
    public void SineWaveSize()
    {
        var sin = Mathf.Sin(Time.time);


        transform.localScale = startingSize + new Vector2(sin, sin);

    }
}
