/*
 * Toggles SoundPlayer's mute when clicked and dims the button to show the current state.
 */
using UnityEngine;
using UnityEngine.UI;

public class MuteButton : MonoBehaviour
{
    public AudioListener audioL;
    Button thisBtn;
    Color thisBtnColor;

    private void Awake()
    {
        thisBtn = GetComponent<Button>();
        thisBtnColor = GetComponent<Image>().color;
        thisBtn.onClick.AddListener(MutePlayer);
    }

    public void MutePlayer()
    {
        SoundPlayer.instance.ToggleMute();
        // SoundPlayer uses 0.5 as its unmuted volume, so alpha 1 means sound on and 0.5 means
        // muted.
        thisBtnColor.a = SoundPlayer.instance.thisAS.volume == 0.5f ? 1 : 0.5f;
        GetComponent<Image>().color = thisBtnColor;
    }
}
