/*
 * Builds the listen-and-repeat phrase list and tracks which phrases were heard.
 * createDialogTextCoroutine downloads each phrase's audio from the server before making its
 * option, so the audios and heard lists line up with each option's index. ReproduzirAudio plays an
 * option's clip and marks it heard. Once every phrase has been heard, it tells
 * ListenRepeat_Control and GeneralScript that the step may advance, and it does this only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreateDialog : MonoBehaviour
{
    public GameObject prefabOption;
    public Transform content;
    public List<Sprite> characterSprites = new List<Sprite>();

    List<AudioClip> audios = new List<AudioClip>();
    List<bool> heard = new List<bool>();
    bool completed;

    public IEnumerator createDialogTextCoroutine()
    {
        ApiClass.listenRepeatResponse[] phrases = ApiClass.listen_repeat.response;
        for (int i = 0; i < phrases.Length; i++)
        {
            using (WWW www = new WWW("http://" + ReadingFile.iploc + "/audios/listenrepeat_" + phrases[i].idzoelistenrepeatphrases + ".wav"))
            {
                yield return www;
                audios.Add(www.GetAudioClip());
            }
            ListenRepeat_Option option = Instantiate(prefabOption, content).GetComponent<ListenRepeat_Option>();
            option.index = i;
            option.transform.Find("TxtPhrase").GetComponent<Text>().text = phrases[i].phrase;
            if (characterSprites.Count > 0)
            {
                // Sprites cycle by index: with 2 sprites, phrases 0, 1 and 2 get sprites 0, 1 and
                // 0.
                option.SetImgCharacter(characterSprites[i % characterSprites.Count]);
            }
            heard.Add(false);
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator ReproduzirAudio(ListenRepeat_Option option)
    {
        AudioSource source = GetComponent<AudioSource>();
        option.GetComponent<Animator>().SetBool("listen", true);
        source.clip = audios[option.index];
        source.Play();
        // Waits frame by frame until the clip stops, and only then marks the option as heard.
        while (source.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        option.EndListen();
        option.RepeatTxt();
        heard[option.index] = true;
        // The completed flag keeps a replayed phrase from reporting completion a second time.
        if (!completed && !heard.Contains(false))
        {
            completed = true;
            GetComponentInParent<ListenRepeat_Control>().CompletedLR();
            GeneralScript.instance.LiberarAvanco(true);
        }
    }
}
