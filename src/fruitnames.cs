/*
 * Every ten real-time seconds, it shows a random entry's name on this label, using that entry's
 * colour and font.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class fruitnames : MonoBehaviour
{
    [System.Serializable]
    public class fruitmodel
    {
        public string name;
        public Color color;
        public Font myFonts;
    }
    public List<fruitmodel> listanomef;
    Text txt;

    private void Start()
    {
        txt = GetComponent<Text>();
        StartCoroutine(ChangeFruit());
    }
    private void Update()
    {
        
    }
    IEnumerator ChangeFruit()
    {
        while (true)
        {
            int rand = Random.Range(0, listanomef.Count);
            // Rerolls until the name differs from the one shown, so the list needs at least two
            // different names.
            while (txt.text == listanomef[rand].name)
                rand = Random.Range(0, listanomef.Count);

            txt.text = listanomef[rand].name;
            txt.color = listanomef[rand].color;
            txt.font = listanomef[rand].myFonts;
            yield return new WaitForSecondsRealtime(10f);
        }
    }
   
}
