/*
 * Receives UI drag events through IDragHandler, but OnDrag does nothing with them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CrosswordLetter : MonoBehaviour, IDragHandler
{


    public void OnDrag(PointerEventData data) 
	{
    }

	
}
