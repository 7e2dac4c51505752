/*
 * Puts a question's statement into the TextMeshPro on this object after passing it through
 * GlobalClasses.TratarTexto. The text is black for a teacher and the given colour otherwise. The
 * sibling objects under the parent change depending on whether the statement has an image. NoImage
 * removes the image sibling and the image-layout sibling unless in anime mode. WithImage moves
 * both option aligners onto the image-layout anchor and destroys that anchor. One fixed update
 * later it downloads the picture into "ImgSentence", using the address as the full URL. ChangeText
 * only replaces the text; QuestionsController uses it to show a completed sentence.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class Enunciado : MonoBehaviour
{

    public void ChangeText(string txtstr)
    {
        var texto = GlobalClasses.TratarTexto(txtstr);
        GetComponent<TextMeshPro>().text = texto;
    }
    public void NoImage(string txtEnunciado, Color setColor, bool teacher, bool anime)
    {
        var texto = GlobalClasses.TratarTexto(txtEnunciado);
        TextMeshPro txtEnum = GetComponent<TextMeshPro>();
        txtEnum.text = texto;

        if (teacher)
        {
            txtEnum.color = new Color(0, 0, 0, 1);
        }
        else
        {
            txtEnum.color = setColor;
        }
        if(!anime)
        {
            // Both siblings are looked up by name under the parent, so they must still exist when
            // this runs.
            Destroy(transform.parent.transform.Find("ImgSentence").gameObject);
            Destroy(transform.parent.transform.Find("AllignWhenTheresImage").gameObject);
        }
    }

    /// <summary>
    /// Ip is the ip of the img needed
    /// </summary>
    /// <param name="txtEnunciado"></param>
    /// <param name="setColor"></param>
    /// <param name="ip"></param>
    public void WithImage(string txtEnunciado, Color setColor, string ip, bool teacher)
    {
        #region Change enunciado Text
        var texto = GlobalClasses.TratarTexto(txtEnunciado);

        TextMeshPro txtEnum = GetComponent<TextMeshPro>();
        txtEnum.text = texto;

        if (teacher)
        {
            txtEnum.color = new Color(0, 0, 0, 1);
        }
        else
        {
            txtEnum.color = setColor;
        }

        #endregion

        #region Mudar as rect para cima
        //Replace the transform of the group answers to be showed with the image
        var opts = transform.parent.transform.Find("AllignOptionsImg").GetComponent<RectTransform>();
        var angs = transform.parent.transform.Find("AllignOptions").GetComponent<RectTransform>();
        var TrObjWithImg = transform.parent.transform.Find("AllignWhenTheresImage").GetComponent<RectTransform>();
        //Jeito mais facil e isolado, um não podendo afetar o outro
        var listOfObjsMove = new System.Collections.Generic.List<RectTransform>();
        // Both aligners copy the placeholder's anchored position and anchors, so whichever aligner
        // ends up holding the options sits in the image layout. The placeholder is destroyed right
        // after.
        listOfObjsMove.Add(opts);
        listOfObjsMove.Add(angs);
        foreach (var obj in listOfObjsMove)
        {
            obj.anchoredPosition = TrObjWithImg.anchoredPosition;
            obj.anchorMax = TrObjWithImg.anchorMax;
            obj.anchorMin = TrObjWithImg.anchorMin;
        }
        //Destruir o TrObj
        Destroy(TrObjWithImg.gameObject);
        #endregion

        StartCoroutine(downloadImagee(ip));
    }
    IEnumerator downloadImagee(string ip)
    {
        yield return new WaitForFixedUpdate();
        yield return StartCoroutine(DownloadImage(ip));
    }
    IEnumerator DownloadImage(string id)
    {
        string URL = id;
        Image image = transform.parent.transform.Find("ImgSentence").GetComponent<Image>();

        using (WWW www = new WWW(URL))
        {
            yield return www;
            // The sprite covers the whole downloaded texture, with its pivot at the bottom-left
            // corner (0,0).
            image.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
        }
    }
}
