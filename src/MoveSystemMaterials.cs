using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// World-space drag piece, counted as matched when released on its correctForm outline.
/// </summary>
public class MoveSystemMaterials : MonoBehaviour
{ 
    public GameObject correctForm; //Variavel de receita para guardar os shapes do jogo 
    private bool moving;
    private bool finish;
    private float startPosX;
    private float startPosY;

    private Vector3 resetposition;
    public string namesresources;

    void Start()
    {
        //Esperando a imagem ser baixado
        StartCoroutine(WaitForImages());
        // The start position is taken here, before the image loads, in local space.
        resetposition = transform.localPosition;
    }
    IEnumerator WaitForImages()
    {
        while (!GamesResourcesFinder.instance.gameReady)
        {
            yield return new WaitForEndOfFrame();
        }
        GetComponent<SpriteRenderer>().sprite = GamesResourcesFinder.instance.AskForImage(namesresources);

        //Reset no boxcollider para conserta o bug do mesmo ser muito grande
        Destroy(GetComponent<BoxCollider2D>());
        // A new BoxCollider2D fits itself to the sprite just assigned.
        gameObject.AddComponent<BoxCollider2D>();
    }
    void Update()
    {
        if (!finish)
        {
            if (moving)
            {
                Vector3 mousePos = Input.mousePosition;
                mousePos = Camera.main.ScreenToWorldPoint(mousePos);

                // The world mouse position is mixed with localPosition, so the piece follows the
                // pointer only when its parent's space matches world space.
                gameObject.transform.localPosition = new Vector3(mousePos.x - startPosX,
                    mousePos.y - startPosY, gameObject.transform.localPosition.z);
            }
        }
    }

    void OnMouseDown()
    {
        Debug.Log("Apertou");
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mousePos = Input.mousePosition;
            mousePos = Camera.main.ScreenToWorldPoint(mousePos);

            // The grab offset keeps the piece from jumping so its centre sits under the cursor.
            startPosX = mousePos.x - transform.localPosition.x;
            startPosY = mousePos.y - transform.localPosition.y;

            moving = true;
        }
    }

    void OnMouseUp()
    {
        moving = false;
        // Both axes must be within 3 local units and the outline must be active. For example, 2.5
        // off in x and 1 off in y counts as a match.
        if ((Mathf.Abs(transform.localPosition.x - correctForm.transform.localPosition.x) <= 3) && 
           (Mathf.Abs(transform.localPosition.y - correctForm.transform.localPosition.y) <= 3 && correctForm.active))
           //Permite que a posição dentro do eixo X e Y estejam funcionando para poder fazer a presagem de qual forma usar 
        {
            transform.position = new Vector3(correctForm.transform.position.x,
             correctForm.transform.position.y, correctForm.transform.position.z);
             //Cria a forma dentro da posição que o objeto vai estar(posição da forma errado)
        gameObject.SetActive(false);
        // The piece is hidden and finished, so it adds exactly one point.
        finish = true;
        GameObject.Find("Controller").GetComponent<CheckWinMaterials>().AddPoints();
        //Se estiver tudo errado reseta a posição inicial do objeto 
        }else{
            transform.localPosition =
            new Vector3(resetposition.x, resetposition.y, resetposition.z);
        }
    }
}
