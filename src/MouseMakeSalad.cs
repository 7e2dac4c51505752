/*
 * Turns the mouse into a blade. While the left button is held, the Rigidbody follows the cursor in
 * world space with a trail line attached. The collider is on only when the cursor moves fast
 * enough.
 */
using UnityEngine;

public class MouseMakeSalad : MonoBehaviour
{
    Rigidbody2D rig;
    CircleCollider2D collider2D;
    [HideInInspector]
    public bool iscut;
    Vector2 lastPos;
    Camera cam;
    public float minspeedcut;
    public GameObject linePrefab;
    GameObject currentline;

    void Start()
    {
        cam = Camera.main;
        rig = GetComponent<Rigidbody2D>();
        collider2D = GetComponent<CircleCollider2D>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            StartCut();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            EndCut();
        }

        if (iscut)
        {
            UpdateCut();
        }
    }

    void UpdateCut()
    {
        // The Vector2 conversion drops the z of the world point.
        Vector2 newPos = cam.ScreenToWorldPoint(Input.mousePosition);
            rig.position = newPos;

        // Distance moved since the last frame, times frame time. For example, 2 units at 0.02 s
        // gives 0.04.
        float velocity = (newPos - lastPos).magnitude * Time.deltaTime;
        lastPos = newPos;

        // Below minspeedcut the collider turns off, so holding still or moving slowly does not
        // cut.
        if (velocity > minspeedcut)
        {
            collider2D.enabled = true;
        }
        else
        {
            collider2D.enabled = false;
        }
    }

    void StartCut()
    {
        iscut = true;
        currentline = Instantiate(linePrefab, transform);
        collider2D.enabled = true;
        // lastPos starts at the press point, so the first speed is measured from there and not
        // from where the last cut ended.
        lastPos = cam.ScreenToWorldPoint(Input.mousePosition);
    }

    void EndCut()
    {
        iscut = false;
        // Detaching the trail leaves it in place when the blade moves on; it is removed after 5 s.
        currentline.transform.SetParent(null);
        Destroy(currentline, 5f);
        collider2D.enabled =false;
    }

}
