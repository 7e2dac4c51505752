/*
 * Holds only empty Start and CreateObjs methods, so attaching it has no effect at runtime.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static TypesClass;

public class QuestionLinkController : MonoBehaviour
{

    void Start()
    {

    }
    #region Creation
    void CreateObjs()
    {

    }
    #endregion
}
