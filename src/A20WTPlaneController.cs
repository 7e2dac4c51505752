using UnityEngine;

public class A20WTPlaneController : MonoBehaviour
{
    public static A20WTPlaneController instance;

    public Camera cToUse;

    bool isMoving;

    Vector2 startingSize;

    Vector2 startingPos;

    public void Awake()
    {
        // Taken as a Vector2, so the z scale is dropped.
        startingSize = transform.localScale;
        startingPos = transform.position;
    }

    public void Update()
    {
        MoveToPointSin();
        SineWaveSize();
    }

    /// <summary>
    /// Swings up to one unit either way along the plane's right axis around its starting position.
    /// </summary>
    public void MoveToPointSin()
    {

        


        var sin = Mathf.Sin(Time.time);

        transform.position = startingPos + (Vector2)transform.right * -1 * sin;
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
