using UnityEngine;

/// <summary>
/// Maps the current vertical position of a row to the value it shows. Only an exact float match
/// counts. Any other y, such as one in the middle of scrolling, leaves stoppedRow at its last
/// matched value.
/// </summary>
public class Numbers : MonoBehaviour
{
    //Pra indicar qual é a string número atual da fila(1 de 4 texto grande, 1 de 4 texto menor)
    public string stoppedRow;
    //Se true = texto grande , se false é texto menor
    public bool rownumber;
    // Update is called once per frame
    void Update()
    {

        //De acordo com a posição em y que a string se encontra no momento o numero atual, a String stoppedRow recebe o numero escrito 
        if (rownumber)
        {
            // These y values must equal the positions the row stops at exactly. A stop that is off
            // by any rounding amount matches nothing.
            if (transform.position.y == -4.42f)
            {
                stoppedRow = "4";
                Debug.Log("4");
            }
            else if (transform.position.y == -3.16f)
            {
                stoppedRow = "7";
                Debug.Log("7");

            }
            else if (transform.position.y == -1.7f)
            {
                stoppedRow = "9";
                Debug.Log("9");

            }
            else if (transform.position.y == -0.13f)
            {
                stoppedRow = "13";
                Debug.Log("13");

            }
            else if (transform.position.y == 1.41f)
            {
                stoppedRow = "25";
                Debug.Log("25");

            }
            else if (transform.position.y == 2.8f)
            {
                stoppedRow = "60";
                Debug.Log("60");

            }
            else if (transform.position.y == 4.13f)
            {
                stoppedRow = "100";
                Debug.Log("100");

            }
        }
        else
        {
            if (transform.position.y == 0)
            {
                stoppedRow = "Four";

            }
            else if (transform.position.y == 0)
            {
                stoppedRow = "Seven";

            }
            else if (transform.position.y == 0)
            {
                stoppedRow = "Nine";

            }
            else if (transform.position.y == 0)
            {
                stoppedRow = "Thirteen";

            }
            else if (transform.position.y == 0)
            {
                stoppedRow = "Twenty-Five";
            }
            else if (transform.position.y == 0)
            {
                stoppedRow = "Sixty";

            }
            else if (transform.position.y == 0)
            {
                stoppedRow = "One hundred";

            }
        }
    }
}
