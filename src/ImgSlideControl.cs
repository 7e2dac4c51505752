/*
 * Places one slide image in a horizontal strip and loads its picture. Slide index i sits at x =
 * 400*i, so index 2 lands at x 800. A loading sprite is shown first. It is replaced by
 * images/slide_{id}_{index}.jpg from the configured host, but only if the request reports no
 * error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImgSlideControl : MonoBehaviour
{
    public void SetImageNPosition(int index, string idSlides)
    {
        GetComponent<RectTransform>().anchoredPosition = new Vector2(400 * index, 0);
        StartCoroutine(setPhoto(index, idSlides));
    }
    IEnumerator setPhoto(int index, string idSlides)
    {
        Image image = GetComponent<Image>();
        //Coloquei para carregar a sprite normal
        image.sprite = MenuController.loadsprite;
        string URL = "http://" + ReadingFile.iploc + "/images/slide_" + idSlides + "_" + index + ".jpg";
        using (WWW www = new WWW(URL))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
                image.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
        }
    }
}
