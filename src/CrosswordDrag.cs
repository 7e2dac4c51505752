/*
 * Declares a MonoBehaviour with no fields or methods, so it adds no behavior.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CrosswordDrag : MonoBehaviour
{
	
}
