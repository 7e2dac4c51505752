/*
 * Plays the Animator's "end" trigger when listen-repeat is completed. It also destroys the listed
 * objects and clears the list, so a second call does nothing.
 */
using UnityEngine;

public class ListenRepeat_Control : MonoBehaviour {
    public System.Collections.Generic.List<GameObject> objectsToDestroy;
    public void CompletedLR()
    {
        this.GetComponent<Animator>().SetTrigger("end");
    }

    public void DestroyObjects()
    {
        foreach(GameObject toDestroy in objectsToDestroy)
        {
            Destroy(toDestroy);
        }
        objectsToDestroy.Clear();
    }
}
