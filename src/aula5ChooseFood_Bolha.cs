/*
 * A bubble that pops in, drifts with randomly changing gravity and reacts to clicks through
 * la5ChooseFood_Control. A click asks ChooseBubble about thisIndex. If it returns true, the bubble
 * spawns a particle burst and is destroyed; otherwise it is knocked aside and Missed is called.
 */
using System.Collections;
using UnityEngine;

public class Aula5ChooseFood_Bolha : MonoBehaviour
{
    public int thisIndex;
    public GameObject objExplode;
    
    void Start()
    {
        StartCoroutine(ScaleUp());
        StartCoroutine(RandomGravity());
    }
    IEnumerator ScaleUp()
    {
        float value = 0;
        while(value < 2.5f)
        {
            value+= Time.deltaTime*(2.5f)*5;
            transform.localScale = new Vector3(value, value, 1);
            yield return new WaitForEndOfFrame();
        }
        transform.localScale = new Vector3(2.5f, 2.5f, 2.5f); 
    }

    IEnumerator RandomGravity()
    {
        Rigidbody2D rigid = GetComponent<Rigidbody2D>();
        while(true)
        {
            // The int overload excludes the maximum, so this yields -2 to 2, giving gravity scales
            // from -0.2 to 0.2 every quarter second.
            float gravityToUse = Random.Range(-2, 3);
            gravityToUse /= 10;
            rigid.gravityScale = gravityToUse;
            yield return new WaitForSecondsRealtime(0.25f);
        }
    }

    private void OnMouseDown() {
        if(la5ChooseFood_Control.instance.ChooseBubble(thisIndex))
        {
            GameObject objTo = Instantiate(objExplode);
            objTo.transform.position = transform.position;
            objTo.GetComponent<ParticleSystem>().Play();
            Destroy(objTo, 7f);
            Destroy(gameObject);
        }else
        {
            ShakeBubble();
        }
    }

    void ShakeBubble()
    {
        GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1000, 1000), Random.Range(-1000, 1000)));
        la5ChooseFood_Control.instance.Missed();
    }

}
