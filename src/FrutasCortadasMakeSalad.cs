using UnityEngine;
using UnityEngine.UI;

public class FrutasCortadasMakeSalad : MonoBehaviour
{
    public float force = 10f;
    public float forceX = -3f;
    Rigidbody2D rig;
    public static int score;
    public Text txtScore;

    // Start is called before the first frame update
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();

        // Two impulses are applied once at spawn. With the defaults, the fruit gets 10 along its
        // up axis and 3 against its right axis.
        rig.AddForce(transform.up * force, ForceMode2D.Impulse);
        rig.AddForce(transform.right * forceX, ForceMode2D.Impulse);

    }

    // Update is called once per frame
    void Update()
    {
    }

}
