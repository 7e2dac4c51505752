/*
 * Each ButtonAction call spawns a fruit and adds to a count; the win button appears once the count
 * is exactly 4.
 */
using UnityEngine;

public class CreateFruitMakeSalad : MonoBehaviour
{
    public GameObject fruitprefab;
    public GameObject buttonWin;

    /// <summary>
    /// Static, so presses on every instance add to the same count.
    /// </summary>
    public static int clickados;

    private void Start()
    {
        buttonWin.SetActive(false);
    }
    private void Update()
    {
        if (clickados == 4)
        {
            buttonWin.SetActive(true);
        }
    }

    public void ButtonAction()
    {
        Instantiate(fruitprefab);
        clickados++;
    }
}
