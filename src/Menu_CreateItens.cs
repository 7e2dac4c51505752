/*
 * Coroutine that adds one child Image per sprite under this object, in list order, named Item0,
 * Item1 and so on, one per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Menu_CreateItens : MonoBehaviour
{
    public List<Sprite> sprites = new List<Sprite>();

    public IEnumerator CreateItens()
    {
        for (int i = 0; i < sprites.Count; i++)
        {
            GameObject item = new GameObject("Item" + i);
            item.transform.SetParent(transform, false);
            item.AddComponent<Image>().sprite = sprites[i];
            // Waiting for end of frame spreads the creation over frames.
            yield return new WaitForEndOfFrame();
        }
    }
}
