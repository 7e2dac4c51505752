/*
 * A menu button that writes its foodDrink string into the Food label, or into the Drink label when
 * isfood is false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonsMENU : MonoBehaviour
{
    public bool isfood;
    public string foodDrink;
    public Text food;
    public Text drink;


    // Start is called before the first frame update
    void Start()
    {
        // Start replaces any labels assigned in the inspector with the scene objects named Food
        // and Drink.
        food = GameObject.Find("Food").GetComponent<Text>();
        drink = GameObject.Find("Drink").GetComponent<Text>();
    }

    public void ButtonAction()
    {
        if (!isfood)
        {
            drink.text = foodDrink;
        }
        else{
            food.text = foodDrink;
        }
    }
    
}
