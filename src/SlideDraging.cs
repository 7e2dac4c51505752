/*
 * Turns a horizontal drag on this object into a slide change. OnMouseDown records the world-space
 * press point. While the button is held, Update compares that point with the current pointer. Once
 * the pointer has moved more than 2 world units, it calls GoForward (drag left) or GoBack (drag
 * right) on the parent SlideController if allowed, then stops tracking. Releasing the button also
 * stops tracking.
 */
using UnityEngine;

public class SlideDraging : MonoBehaviour
{
    SlideController slide;
    bool clicked;
    int distance;
    Vector2 mouseclickedPos;
    Vector2 mouseactual;
    // Start is called before the first frame update
    void Start()
    {

        slide = GetComponentInParent<SlideController>();
    }
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {

            clicked = false;
        }
        if (clicked)
        {
            mouseactual = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Pressed at x 5 and now at x 2.5 gives 2.5, which exceeds 2, so the strip goes
            // forward; dragging the other way gives a negative value.
            var distancefromchange = mouseclickedPos.x - mouseactual.x;
            if (distancefromchange > 2)
            {
                if (slide.canForw)
                {
                    slide.GoForward();
                    clicked = false;
                }
            }
            if (distancefromchange < -2)
            {
                if (slide.canBack)
                {
                    slide.GoBack();
                    clicked = false;
                }
            }

            Debug.Log(distancefromchange);
        }
    }
    public void clickMouse()
    {
        mouseclickedPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        clicked = true;
    }
    private void OnMouseDown()
    {
        clickMouse();
    }
}
