/*
 * A scene-wide sound player reached through its static instance. It plays the wrong or correct
 * clip once at half volume, layered over any sound already playing.
 */
using UnityEngine;

public class A9GAudioSystem : MonoBehaviour
{
    public static A9GAudioSystem instance;

    AudioSource thisAS;

    public AudioClip wrong, correct;

    private void Awake() {
        instance = this;
        thisAS = GetComponent<AudioSource>();
    }

    public void PlayWrong() {
        thisAS.PlayOneShot(wrong, 0.5f);
    }

    public void PlayCorrect() {
        thisAS.PlayOneShot(correct, 0.5f);
    }
}
