/*
 * Drives one lesson card in the menu carousel. SetInformation fills its texts, lock icon and
 * colors from a ClassInfo at a given index and then downloads its sprites. Update scales and
 * shifts the card by its distance from the ImgDistance marker. enterClass hands the card to
 * AnimeMenuSupport, whose ChangeScene calls back into ChangeScene here to load the lesson. Indices
 * past the course's lesson count keep their lock and show fallback text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClassControl : MonoBehaviour {
	public GlobalClasses.ClassInfo thisClasInfo;
	/// <summary>
	/// Position of this card in its course list; it can exceed the lesson count for extra cards,
	/// because the menu creates at least 20.
	/// </summary>
	int thisIndex;

	public int waitFor;

	Transform trWhich, group;
	public Transform maskTran;

	bool clicked;
	bool clickedClass;

	Color colorThis, colorThisDark, colorThisContrast;

	void Awake () {
        trWhich = GameObject.Find("ImgDistance").transform;
        group = transform.Find("Group");

    }

    void Update () {
		if (clicked) { return; }
		// Example: at 250 units the ratio is 0.5, giving scale 0.75 and a group offset of -90. At
		// 0 the scale is 1 with offset 0, and from 500 on it stays at 0.5 and -180.
		float testDistance = Vector2.Distance(transform.position, trWhich.position);
		
		if (testDistance < 500f) {
			testDistance /= 500f;
			float ratioScale = 0.5f + ((0.5f) - (testDistance * 0.5f));
			transform.localScale = new Vector2(ratioScale, ratioScale);
			float applied = (testDistance * 180) * -1;
			group.localPosition = new Vector2(0f, applied);
		}else{
			transform.localScale = new Vector2(0.5f, 0.5f);
			group.localPosition = new Vector2(0f, -180f);
		}
    }
	public void ChangeScene()
	{
        MenuController.instance.EnterClass(thisClasInfo.infos[thisIndex]);
    }
    public void enterClass () {

        // An extra card past the list, or a disabled lesson, does nothing.
        if (clickedClass) { return; }

        if (thisIndex >= thisClasInfo.infos.Count)
        { return; }

        if(thisClasInfo.infos[thisIndex].disabled == 1)
        {
            Debug.Log("A");
            return; }

        // The light color goes to the transition; the dark and contrast colors are kept in
        // StepsShow_Control statics.
        GameObject.Find("ControlAnime").GetComponent<AnimeMenuSupport>().EnterClass(this, this.colorThis);
        StepsShow_Control.colorDark = colorThisDark;
        StepsShow_Control.colorContrast = colorThisContrast;
    }

    public void SetInformation(GlobalClasses.ClassInfo classInfo, int index)
    {
        // Sibling order follows the list index, so the layout shows cards in lesson order.
        this.transform.SetSiblingIndex(index);
        Text[] texts = GetComponentsInChildren<Text>();

        // Removes the Cadeado lock child under three rules. For the master key it is removed on
        // every real lesson. For the one fixed idmatricula it is removed only on enabled demo
        // lessons. For everyone else it is removed only on enabled non-demo lessons.
        if (ReadingFile.instance.masterUser == "MASTER_USER_KEY")
        {
            if (index < classInfo.infos.Count)
            {
                Destroy(this.transform.GetChild(0).Find("Cadeado").gameObject);
            }
        }
        else
        {
            if(ReadingFile.idmatricula == "190001")
            {
                if (index < classInfo.infos.Count && classInfo.infos[index].disabled == 0 && classInfo.infos[index].demo == 1)
                {
                    Destroy(this.transform.GetChild(0).Find("Cadeado").gameObject);
                }
            }
            else
            {
                if (index < classInfo.infos.Count && classInfo.infos[index].disabled == 0 && classInfo.infos[index].demo != 1)
                {
                    Destroy(this.transform.GetChild(0).Find("Cadeado").gameObject);
                }
            }
            
        }
        

        thisIndex = index;
        // Out-of-range indices throw here and fall back to generic text: index 22 in a 20-lesson
        // course shows Lesson 23.
        try
        {
            texts[0].text = classInfo.infos[index].name;
            texts[1].text = classInfo.infos[index].description;
        }
        catch (Exception)
        {
            texts[0].text = "Lesson " + (index + 1);
            texts[1].text = "This lesson is not available yet";
        }
        // Each call takes the next color from MenuController's rotation, so consecutive cards get
        // consecutive color groups.
        SetColor();

        thisClasInfo = classInfo;
        int sptHowMuch = 0;
        try
        {
            sptHowMuch = classInfo.infos[thisIndex].sprites;
        }
        catch
        {
            sptHowMuch = 0;
        }

        StartCoroutine(DownloadImages(sptHowMuch));
	}

    /// <summary>
    /// Downloads sprt_&lt;idclasses&gt;_&lt;i&gt;.png for i from 0 to howmuch - 1, one at a time,
    /// into Menu_CreateItens.sprites, then always starts CreateItens. With howmuch 0 the existing
    /// sprite list is left untouched.
    /// </summary>
    IEnumerator DownloadImages(int howmuch)
    {
        Menu_CreateItens create = GetComponentInChildren<Menu_CreateItens>();


        if (howmuch > 0){
            create.sprites.Clear();
            for (int i = 0; i < howmuch; i++)
            {
                string url = "http://" + ReadingFile.iploc + "/images/sprt_" + thisClasInfo.infos[thisIndex].idclasses.ToString() + "_" + i + ".png";
                using (WWW www = new WWW(url))
                {
                    yield return www;
                    create.sprites.Add(Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0)));
                }
            }
            yield return new WaitForEndOfFrame();
        }
        StartCoroutine(create.CreateItens());
    }
	
    void SetColor()
    {
        Image grpImg = transform.Find("Group").GetComponent<Image>();
        Image mskImg = transform.Find("Group").transform.Find("Mask").GetComponent<Image>();
        Image fundImg = transform.Find("Group").transform.Find("Fundo").GetComponent<Image>();
        MenuController.ColorGroup colorGroup = MenuController.instance.GetColor();
        
        grpImg.color = colorGroup.escura;
        fundImg.color = colorGroup.escura;
        mskImg.color = colorGroup.clara;

        colorThis = colorGroup.clara;

        colorThisDark = colorGroup.escura;

        colorThisContrast = colorGroup.contrastColor;
    }

    /// <summary>
    /// Shows the shared loading sprite at once, then swaps in back_&lt;idclasses&gt;.jpg when it
    /// arrives. GetComponentsInChildren lists Thumb Mask's own Image, if any, before its
    /// children's.
    /// </summary>
    public IEnumerator setPhoto(int index)
    {
        Image imgScreen = transform.Find("Thumb Mask").GetComponentsInChildren<Image>()[1];
        imgScreen.sprite = MenuController.loadsprite;
        string url = "http://"+ ReadingFile.iploc + "/images/back_"+ thisClasInfo.infos[index].idclasses.ToString() + ".jpg";
        using (WWW www = new WWW(url))
        {
            yield return www;
            imgScreen.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
        }
    }

    bool IsVisible()
    {
        // The card counts as visible while the viewport x of its position lies between -1 and 1.
        if (Camera.main.ScreenToViewportPoint(this.transform.position).x < -1 || Camera.main.ScreenToViewportPoint(this.transform.position).x > 1)
        {
            return false;
        }
        return true;
    }
}
