/*
 * Recycles a fixed pool of chunk objects into an endless track: one current chunk at the origin or
 * beyond, one next chunk placed right after it, and a new next chunk chosen at random whenever the
 * current one is retired.
 */
using System.Collections.Generic;
using UnityEngine;

public class EasterRun_ChunkMaster : MonoBehaviour
{
    public static EasterRun_ChunkMaster instance;
    public List<GameObject> chunks = new List<GameObject>();

    int rng1, rng2;

    GameObject currentChunk;
    GameObject nextChunk;

    /// <summary>
    /// All chunks start hidden; chunk 0 becomes the current one at the origin, then a random one
    /// becomes the next.
    /// </summary>
    public void Awake()
    {
        instance = this;
        foreach (GameObject c in chunks)
        {
            c.SetActive(false);
        }
        SpawnChunk(0);
        SpawnChunk(Random.Range(0, chunks.Count));

    }

    /// <summary>
    /// If chunk n is already showing, the following index is used, wrapping: with 3 chunks and n =
    /// 2 active, n becomes 0.
    /// </summary>
    public void SpawnChunk(int n)
    {
        if (chunks[n].activeInHierarchy)
        {
            n++;
            if (n >= chunks.Count)
                n = 0;
        }

        chunks[n].SetActive(true);
        chunks[n].GetComponent<EasterRun_Chunk>().ReactivateAll();

        if (currentChunk == null)
        {
            currentChunk = chunks[n];
            currentChunk.transform.position = Vector2.zero;
        }
        else
        {
            nextChunk = chunks[n];
            // A current chunk with extents.x 10 puts the next chunk 20 units to its right.
            nextChunk.transform.position = currentChunk.transform.position + new Vector3(currentChunk.GetComponent<EasterRun_Chunk>().GetSize().x * 2, 0, 0);
        }
    }

    /// <summary>
    /// Called when the retiring trigger hits ground; the next chunk is promoted before a new one is
    /// spawned, so SpawnChunk positions the new one relative to it.
    /// </summary>
    public void DeactivateChunk()
    {
        currentChunk.SetActive(false);
        currentChunk = nextChunk;
        nextChunk = null;
        SpawnChunk(Random.Range(0, chunks.Count));
    }

    /// <summary>
    /// Puts the current chunk back at the origin, restores its eggs and keeps the next chunk
    /// adjacent.
    /// </summary>
    public void Respawn()
    {
        currentChunk.transform.position = Vector2.zero;
        currentChunk.GetComponent<EasterRun_Chunk>().ReactivateAll();

        if(nextChunk != null)
            nextChunk.transform.position = currentChunk.transform.position + new Vector3(currentChunk.GetComponent<EasterRun_Chunk>().GetSize().x * 2, 0, 0);
    }
}
