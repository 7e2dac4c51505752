/*
 * Mute button that toggles the shared sound player and dims or brightens itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class JPB_MuteButton : MonoBehaviour
{
    public AudioListener audioL;

    Button thisBtn;
    Color thisBtnColor;

    void Awake()
    {
        thisBtn = GetComponent<Button>();
        thisBtnColor = GetComponent<Image>().color;
        thisBtn.onClick.AddListener(MutePlayer);
    }

    /// <summary>
    /// After toggling, alpha is 1 when the volume equals 0.5 and 0.5 otherwise.
    /// </summary>
    public void MutePlayer()
    {

        SoundPlayer.instance.ToggleMute();

        thisBtnColor.a = SoundPlayer.instance.thisAS.volume == 0.5f ? 1 : 0.5f;
        GetComponent<Image>().color = thisBtnColor;
    }
}
