/*
 * Plays the end-of-class sequence. End starts a coroutine that sets the Animator's end flag, plays
 * the Image child's audio a quarter second later, and after ten more seconds calls
 * GeneralScript.EndClass. SetParticles spawns three particle prefabs from Resources.
 */
using static TypesClass;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class EndingClassControl : MonoBehaviour
{
    MitsukuFace mitsuku;

    private void Awake()
    {
        mitsuku = GetComponent<MitsukuFace>();
    }

    public void End()
    {
        StartCoroutine(waitToEnd());
    }

    IEnumerator waitToEnd()
    {
        GetComponent<Animator>().SetBool("end", true);
        // Realtime waits keep counting even when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(0.25f);
        transform.Find("Image").GetComponent<AudioSource>().Play();
        yield return new WaitForSecondsRealtime(10);
        GeneralScript.instance.EndClass();
    }


    public void SetParticles()
    {
        Instantiate(Resources.Load<GameObject>("Ending/ParticleWin"));
        Instantiate(Resources.Load<GameObject>("Ending/ParticleWin 2"));
        Instantiate(Resources.Load<GameObject>("Ending/ParticelStars"));
    }

}
