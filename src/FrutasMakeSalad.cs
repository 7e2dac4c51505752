/*
 * Handles one fruit. When a "Blade"-tagged collider leaves its trigger, it spawns a sliced copy at
 * its own position, counts the cut and schedules both objects for removal. Touching "Mesa" plays
 * the "Chops" text animation twice.
 */
using System.Collections;
using UnityEngine;

public class FrutasMakeSalad : MonoBehaviour
{
    public GameObject SlicedFruit;
    public GameObject gameFObject;
    public int cortadas;
    Animator textoanim;

    void Start()
    {
        textoanim = GameObject.Find("Chops").GetComponent<Animator>();
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.tag == "Blade")
        {
            Quaternion rotation = Quaternion.LookRotation((Vector2)(coll.transform.position - transform.position).normalized);

            GameObject fruitSlice = Instantiate(SlicedFruit);
            fruitSlice.transform.position = transform.position;

            // cortadas belongs to this fruit only; at 5 or more, Update destroys gameFObject.
            cortadas += 1;

            // The slice is removed after 5 s and the fruit after 6 s, so further blade exits
            // within that time are counted again.
            Destroy(fruitSlice, 5f);
            Destroy(gameObject, 6f);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Mesa")
        {
            textoanim.SetTrigger("Chop");
            // The second "Chop" trigger fires 1.2 s later.
            StartCoroutine(timerEscrita(1.2f));
        }
    }
    IEnumerator timerEscrita(float time)
    {
        yield return new WaitForSeconds(time);
        textoanim.SetTrigger("Chop");
    }

    void Update()
    {
        if(cortadas >= 5)
        {
            Destroy(gameFObject);
        }
    }
}
