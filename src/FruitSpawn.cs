/*
 * While enabled, it spawns a random prefab at a random spawn point every 0.65 seconds. It renames
 * the spawned object's child named banana to the entry's nome, so hits can be checked against the
 * target label, and destroys the spawned object after five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FruitSpawn : MonoBehaviour
{
    [System.Serializable]
    public class fruitprefab{
        public string nome;
        public GameObject prefab;
    }
    public List<fruitprefab> fruits;
    public float mins = 0.5f;
    public float max = 1f;
    public Transform[] spawnrandom;
   

    IEnumerator Spawn()
    {
        while (true)
        {
            float spawntime = Random.Range(mins, max);

            yield return new WaitForSeconds(0.65f);
            int randpos = Random.Range(0, spawnrandom.Length);
            Transform spawnpoint = spawnrandom[randpos];
            int randfruit = Random.Range(0, fruits.Count);
            GameObject comida = Instantiate(fruits[randfruit].prefab, spawnpoint.position, spawnpoint.rotation);
            // Each prefab needs a child named banana, or Find returns null here.
            comida.transform.Find("banana").gameObject.name = fruits[randfruit].nome;
            Destroy(comida, 5f);
        }
    }
    private void OnEnable()
    {
        // The spawn loop restarts each time the object is enabled.
        StartCoroutine(Spawn());
    }
}
