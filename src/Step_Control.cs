/*
 * Fills one entry of the steps list. It strips a "<<…>>" marker from the name and sets the name
 * and type texts. The name, step image and logo get the contrast colour for reached steps and the
 * dark colour otherwise. Only reached entries keep BtnSelectThis, whose SelectThis sends this
 * entry's transform and index to StepsShow_Control to move the player marker.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Step_Control : MonoBehaviour
{
    public bool reached;
    public int index;
    public void SetInfo(string name, string type, bool contrast, int indexthis, Sprite spr = null)
    {
        index = indexthis;

        //remove o sufixo
        #region Un-needed code
        int indexAfterPrefixEnd = name.IndexOf("<<");
        if (indexAfterPrefixEnd >= 0)
        {
            // For "Intro <<x>> part", "<<" is at 6 and ">>" at 9, so 9-6+2 = 5 characters go,
            // leaving "Intro  part" (Trim only clears the ends). Without ">>" the count is
            // negative and Remove throws.
            int removerStep = (name.IndexOf(">>") - indexAfterPrefixEnd) + 2;
            name = name.Remove(indexAfterPrefixEnd, removerStep);
        }


        name = name.Trim();
        #endregion
        Text txtName = transform.Find("Name").GetComponent<Text>();
        txtName.text = name;
        if (contrast)
        {
            txtName.color = StepsShow_Control.colorContrast;
        }
        else
        {
            txtName.color = StepsShow_Control.colorDark;
        }


        Text txtType = transform.Find("Type").GetComponent<Text>();
        txtType.text = type;
        txtType.color = StepsShow_Control.colorDark;
        Image btn = transform.Find("Step").GetComponent<Image>();
        if (contrast)
        {
            btn.color = StepsShow_Control.colorContrast;
        }
        else
        {
            // Unreached steps lose their select button, so only reached steps can be chosen.
            Destroy(transform.Find("BtnSelectThis").gameObject);
            btn.color = StepsShow_Control.colorDark;

        }

        if(spr!=null)
        {
            btn.sprite = spr;
        }
        if (contrast)
        {
            // SetImageForStep reads reached, so SetInfo must run first for the logo colour to
            // match the entry.
            reached = true;
        }

    }
    //Quando uma etapa é escolhida mudar a posicao do player
    public void SelectThis()
    {
        StepsShow_Control.instance.SetPlayerPos(transform, index);
    }
    public void SetImageForStep(Sprite logoThis)
    {
        Image logoImg = transform.Find("Logo").GetComponent<Image>();
        logoImg.sprite = logoThis;
        if (reached)
        { logoImg.color = StepsShow_Control.colorContrast; }
        else
        {
            logoImg.color = StepsShow_Control.colorDark;

        }
    }
}
