/*
 * Keeps a team's name and its panel label in step with an input field as the user types.
 */
using UnityEngine;
using UnityEngine.UI;

public class JPB_EditingFieldBehaviour : MonoBehaviour
{
    public int idField;
    public InputField thisField;


    void Awake()
    {
        thisField = gameObject.GetComponentInChildren<InputField>();
        thisField.onValueChanged.AddListener(delegate { UpdateTeam(); });
    
    }


    /// <summary>
    /// idField indexes teams; the panel's first Text in children receives the name on every change.
    /// </summary>
    public void UpdateTeam()
    {
        JPB_TeamController.instance.teams[idField].teamName = thisField.text;
        JPB_TeamController.instance.teams[idField].assignedPanel.GetComponentInChildren<Text>().text = thisField.text;
    }
}
