/*
 * Shows the end button, through the animator's "show" bool, while the globe can move and every
 * point in the points list has been watched. Once canMove turns false the button is hidden, and
 * change makes that hide happen once per switch rather than every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndBtnControl : MonoBehaviour
{
    bool shown;
    bool change;

    Animator anime;

    public List<PointLookAt> points;

    private void Awake()
    {
        anime = GetComponent<Animator>();
        shown = false;
        // Clears the static doneAll flag, which would otherwise keep its value across scene loads.
        PointLookAt.doneAll = false;
    }

    private void Update()
    {
        if(Controller_Game_Globe.canMove == true)
        {
            bool afirmativo = true;
            Debug.Log("In here");
            foreach (PointLookAt point in points)
            {
                if(point.watchedThis == false)
                {
                    afirmativo = false;
                }
            }
            if (afirmativo)
            {
                Debug.Log("set is right");
                anime.SetBool("show", true);
                shown = true;
            }
            change = true;
        }
        else
        {
            if (change)
            {
                anime.SetBool("show", false);
                shown = false;
                change = false;
            }
        }
    }

}
