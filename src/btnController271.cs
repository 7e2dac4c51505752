/*
 * Configurable button for the stage sequence. Flags are checked in order, and only the first one
 * set acts: play its own sound; or play a correct cue, turn green and show next after two seconds;
 * or play a wrong cue, turn red and remove this component after two seconds; or advance
 * Controller271. With animeThis set, Update also pulses the scale between about 1 and 1.2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class btnController271 : MonoBehaviour
{
    public bool sound;
    public bool correct;
    public bool wrong;
    public bool nextStage;
    public AudioClip Acorrect;
    public AudioClip Awrong;

    Button btn;
    AudioSource button;
    public GameObject next;


    public bool animeThis;
    int mult = 1;


    void OnEnable()
    {
        button = GetComponent<AudioSource>();
        btn = GetComponent<Button>();

        // A button that does not advance the stage hides its next object when enabled, so next
        // appears only through CorrectSound.
        if (!nextStage)
        {
            next.SetActive(false);
        }



    }

    public void ClickButton()
    {
        if (sound)
        {
            GetComponent<AudioSource>().Play();
        }
        else if (correct)
        {
            StartCoroutine(CorrectSound());
        }
        else if (wrong)
        {
            StartCoroutine(WrongSound());
        }
        else if (nextStage)
        {
            // Goes through the static instance, which Controller271 sets in its Awake.
            Controller271.instance.NextStage();
        }
    }

    IEnumerator CorrectSound()
    {
        button.clip = Acorrect;

        button.Play();

        btn.image.color = new Color(0, 255, 0);

        yield return new WaitForSeconds(2);

        // The next object is shown only after the correct cue has had two seconds.
        next.SetActive(true);

    }

    IEnumerator WrongSound()
    {
        button.clip = Awrong;

        button.Play();

        btn.image.color = new Color(255, 0, 0);

        yield return new WaitForSeconds(2);

        // Only this script is destroyed, not the GameObject, so the button stays on screen.
        Destroy(this);

    }

    void Update()
    {
        if (animeThis)
        {
            AnimationSize();
        }

    }

    void AnimationSize()
    {
        //Animar Size
        float sizex = Time.deltaTime / 4;
        // Scale changes by a quarter unit per second, about 0.004 per frame at 60 fps. mult turns
        // to -1 above 1.2 and back to 1 below 1, which keeps the pulse inside that range.
        transform.localScale += new Vector3(sizex, sizex, sizex) * mult;
        if (transform.localScale.x > 1.2f && mult == 1)
        {
            mult = -1;

        }
        else if (transform.localScale.x < 1 && mult == -1)
        {
            mult = 1;
        }


    }
}
