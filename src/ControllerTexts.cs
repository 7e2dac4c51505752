using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two text displays share one pair of static counters: clicked picks the numeral, clickedD picks
/// the written word. Because they are static, every instance reads and changes the same values.
/// </summary>
public class ControllerTexts : MonoBehaviour
{

    public Text number;
    public Text numbertxt;
    public string texto;
    public bool e;
    public bool up;
    /// <summary>
    /// The counters start on different entries, so the screen first shows "13" beside "Seven"; Start
    /// sets them back, since statics outlive the scene. The player has to move the two until they
    /// match.
    /// </summary>
    static int clicked = 0;
    static int clickedD = 1;

    // Start is called before the first frame update
    void Start()
    {
        clicked = 0;
        clickedD = 1;
        //Busca o texto principal do canvas
        number = GameObject.Find("Number").GetComponent<Text>();
        //Busca o texto pequeno do canvas
        numbertxt = GameObject.Find("Extense").GetComponent<Text>();
    }

    //Ao receber click o valor de click é alterado
    public void ClickE()
    {
        //dependendo de e e up o valor sera incrementado ou decrementado
        if (e && up)
        {
            clicked++;
        }
        else if(e && !up)
        {
            clicked--;
        }

        if (!e && up)
        {
            clickedD++;
        }else if(!e && !up)
        {
            clickedD--;

        }

    }
    // Update is called once per frame
    void Update()
    {
        // Checa qual é o numero atual
        CheckedNumber();

        //Dependendo do valor atual, o texto sera alterado
        if (clicked == -3)
        {
            texto = "100";
            number.text = texto;
        }

        if (clicked == -2)
        {
            texto = "60";
            number.text = texto;
        }
        if (clicked == -1)
        {
            texto = "25";
            number.text = texto;
        }

        if (clicked == 0)
        {
            texto = "13";
            number.text = texto;
        }
        if (clicked == 1)
        {
            texto = "7";
            number.text = texto;
        }
        if (clicked == 2)
        {
            texto = "9";
            number.text = texto;
        }
        if (clicked == 3)
        {
            texto = "4";
            number.text = texto;
        }

        if (clickedD == -3)
        {
            texto = "One hundred";
            numbertxt.text = texto;
        }

        if (clickedD == -2)
        {
            texto = "Sixty";
            numbertxt.text = texto;
        }
        if (clickedD == -1)
        {
            texto = "Twenty-Five";
            numbertxt.text = texto;
        }

        if (clickedD == 0)
        {
            texto = "Thirteen";
            numbertxt.text = texto;
        }
        if (clickedD == 1)
        {
            texto = "Seven";
            numbertxt.text = texto;
        }
        if (clickedD == 2)
        {
            texto = "Nine";
            numbertxt.text = texto;
        }
        if (clickedD == 3)
        {
            texto = "Four";
            numbertxt.text = texto;
        }
    
        Debug.Log(clicked);
        Debug.Log(clickedD);
    }

    //Função pra verificar qual é o numero atual
    void CheckedNumber()
    {
        if (clicked > 3)
        {
            clicked = -3;
        }else if(clicked < -3)
        {
            clicked = 3;
        }

        if (clickedD > 3)
        {
            clickedD = -3;
        }
        else if (clickedD < -3)
        {
            clickedD = 3;
        }
    }
}
