using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Keeps a reset position; no dragging is done in this component.
/// </summary>
public class DraginDropNew : MonoBehaviour
{
    public GameObject correctForm;

    private bool moving;
    private float startPosX;
    private float startPosY;

    Vector3 resetPosition;

    // Start is called before the first frame update
    void Start()
    {
        // World-space start position.
        resetPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
