/*
 * Marks a country point on the globe and records whether its video has been watched. Every
 * instance adds itself in Awake to the static pontos list, and ChangeMaterial recolours the point,
 * marks it watched, and sets the static doneAll once every non-null point in the list has been
 * watched.
 */
using System.Collections.Generic;
using UnityEngine;

public class PointLookAt : MonoBehaviour
{
    /// <summary>
    /// The static list is never cleared, so points from an earlier scene load stay as destroyed
    /// entries, which CheckWin skips with its null test.
    /// </summary>
    public static List<PointLookAt> pontos = new List<PointLookAt>();
    public Vector3 thisRot;

    public string bandeira;
    public string movie;
    public string nome;

    public bool watchedThis;

    public static bool doneAll = false;

    private void Awake()
    {
        pontos.Add(this);
    }

    public void ChangeMaterial(Material material)
    {
        GetComponent<MeshRenderer>().material = material;
        watchedThis = true;
        CheckWin();
    }

    void CheckWin()
    {
        foreach (PointLookAt point in pontos)
        {
            if(point != null)
            {
                if (point.watchedThis == false)
                {
                    return;
                }
            }
        }
        doneAll = true;
    }

    void Start()
    {
        // Index 0 of GetComponentsInParent is this object's own Transform, so index 1 is its
        // parent, which the point then faces.
        Transform mainobj = GetComponentsInParent<Transform>()[1];
        transform.LookAt(mainobj);
    }

    void win()
    {
        GameObject.Find("GameControl").GetComponent<GameControl>().finishedGame = true;
    }
}
