/*
 * A sliceable object. On Start it finds the three stage labels and is launched with one impulse
 * along its up axis. When a trigger tagged Blade touches it, it scores a point if its name matches
 * the current stage's label. It then spawns a sliced copy turned toward the mouse and destroys
 * itself. score is static, so every instance shares it and ControllerSpwanStage reads it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fruit : MonoBehaviour
{
    public GameObject SlicedFruit;
    public float force = 10f;
    public bool Ended = false;

    /// <summary>
    /// Reset to 0 by ControllerSpwanStage.Start.
    /// </summary>
    public static int score;

    public Text txtScore;

    private Rigidbody2D rig;

    public static Fruit instance;

    public Text text1, text2, text3;
    // Start is called before the first frame update


    void Start()
    {
        text1 = GameObject.Find("Text").GetComponent<Text>();
        text2 = GameObject.Find("TextStage2").GetComponent<Text>();
        text3 = GameObject.Find("TextStage3").GetComponent<Text>();


        rig = GetComponent<Rigidbody2D>();
        // Applied once. The velocity change equals force divided by the body's mass.
        rig.AddForce(transform.up * force, ForceMode2D.Impulse);
        txtScore = GameObject.Find("score").GetComponent<Text>();
        
    }

    
    void Update()
    {
        // Every live instance writes the same shared score to the label each frame.
        txtScore.text = score.ToString();

    }


    /// <summary>
    /// Ended is per instance, so each object shows its panel at most once.
    /// </summary>
    public void End(bool Won)
    {
        if (!Ended)
        {
            if (Won)
            {
                GameObject.Find("YouWinPanel").GetComponent<Animator>().SetBool("done", true);
            }
            else
            {
                GameObject.Find("GameOverPanel").GetComponent<Animator>().SetBool("done", true);
            }
            Ended = true;
        }
       
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Blade")
        {
            Debug.Log("a");
            Quaternion rotation = Quaternion.LookRotation((Vector2)(coll.transform.position - transform.position).normalized);
            // Scoring happens before the object is destroyed. The name it compares was set by
            // FruitSpawn from its list entry.
            CheckedR();
            GameObject slicedFruit = Instantiate(SlicedFruit);

            slicedFruit.transform.position = transform.position;

            Vector3 dir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - slicedFruit.transform.position;
            // The angle points the slice's x axis at the mouse. The -90 degree turn below then
            // points its up axis there instead.
            float angleOffset = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

            slicedFruit.transform.rotation = Quaternion.AngleAxis(angleOffset, Vector3.forward);

            slicedFruit.transform.Rotate(new Vector3(0f, 0f, -90f));

            // The sliced copy lasts three seconds.
            Destroy(slicedFruit, 3f);
            Destroy(this.gameObject);
        }
        
        
    }
    public void pontuacao(int qtdPontos)
    {
        score += qtdPontos;
        // Adds the points and refreshes this instance's score label at once.
        txtScore.text = "" + score;
    }

    void CheckedR()
    {
        if (ControllerSpwanStage.stage == 0)
        {
            // The match is exact. A wrong hit only logs and takes no points away.
            if (this.gameObject.name == text1.GetComponent<Text>().text)
            {
                Debug.Log("Certo");
                pontuacao(1);
            }
            else
            {
                Debug.Log("Errado");

            }
        }
        if (ControllerSpwanStage.stage == 1)
        {
            if (this.gameObject.name == text2.GetComponent<Text>().text)
            {
                Debug.Log("Certo");
                pontuacao(1);
            }
            else
            {
                Debug.Log("Errado");

            }
        }
        if (ControllerSpwanStage.stage == 2)
        {
            if (this.gameObject.name == text3.GetComponent<Text>().text)
            {
                Debug.Log("Certo");
                pontuacao(1);
            }
            else
            {
                Debug.Log("Errado");

            }
        }
    }
}
