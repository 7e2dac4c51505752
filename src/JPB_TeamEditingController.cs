/*
 * Builds one editing field per current team under this object, giving each field its team index in
 * idField and tinting its second Image with that team's color. Existing fields are not removed, so
 * each call adds a full new set. JPB_StepsManager.InitializeTEC reaches it through the static
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;
public class JPB_TeamEditingController : MonoBehaviour
{
    public GameObject prefabEditingCamp;
    public static JPB_TeamEditingController instance;
    void Awake()
    {
        instance = this;
    }
    public void InitializeThis()
    {
        GenerateFields();
    }
    public void GenerateFields()
    {
        for (int i = 0; i < JPB_TeamController.instance.teams.Count; i++)
        {
            GameObject c = Instantiate(prefabEditingCamp, transform, false);
            c.GetComponent<JPB_EditingFieldBehaviour>().idField = i;
            c.GetComponentsInChildren<Image>()[1].color = JPB_TeamController.instance.teams[i].teamColor;
        }
    }
}
