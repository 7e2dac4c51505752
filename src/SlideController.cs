/*
 * Shows a horizontal strip of slide images with back and forward buttons. createImgsCoroutine
 * colours the buttons, resets the position state and creates one ImgSlideControl per slide 0.3 s
 * apart, each 400 units right of the last. GoForward and GoBack fire an Animator trigger and move
 * the strip one slot. MoveTo keeps canMove false during a move, so overlapping moves are ignored,
 * then updates the index and calls CheckEnding. CheckEnding toggles the buttons and the
 * canBack/canForw flags. The first time the last slide is reached, it lets GeneralScript allow
 * advancing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlideController : MonoBehaviour
{
    RectTransform trGroup;
    public int teste;
    int IndexWhichIs;
    int indexMax;
    void Start()
    {
        thisAnime = GetComponent<Animator>();
    }
    GameObject btnBack;
    GameObject btnForw;
    public void CreateImgs(int many, int id)
    {

    }
    string idSlide;
    public System.Collections.IEnumerator createImgsCoroutine(int howMany, int idSlides, GeneralScript.GroupColors colors)
    {
        // The strip is the first grandchild; children 1 and 2 are the back and forward buttons.
        trGroup = transform.GetChild(0).GetChild(0).GetComponent<RectTransform>();


        btnBack = transform.GetChild(1).gameObject;
        btnBack.GetComponent<UnityEngine.UI.Image>().color = colors.clara;
        // Each button's Effect child is found by a name path through GameObject.Find, which only
        // finds active objects.
        GameObject.Find(btnBack.name + "/Effect").GetComponent<UnityEngine.UI.Image>().color = colors.escura;
        btnForw = transform.GetChild(2).gameObject;
        btnForw.GetComponent<UnityEngine.UI.Image>().color = colors.clara;
        GameObject.Find(btnForw.name + "/Effect").GetComponent<UnityEngine.UI.Image>().color = colors.escura;

        idSlide = idSlides.ToString();

        // Five slides give indexMax 4. With one slide, indexMax 0 equals the start index, so
        // CheckEnding takes its first branch: forward is hidden, back is shown, and advancing is
        // released at once.
        indexMax = howMany - 1;
        IndexWhichIs = 0;
        GameObject imgToCreate = Resources.Load<GameObject>("Class/Slides/ImgTeste");
        // Runs before any image is created, so the button state depends only on howMany.
        CheckEnding();
        for (int i = 0; i < howMany; i++)
        {

            var gobj = Instantiate(imgToCreate, trGroup);
            gobj.transform.localScale = new Vector2(1, 1);
            var Script = gobj.GetComponent<ImgSlideControl>();
            Script.SetImageNPosition(i, idSlide);
            yield return new WaitForSecondsRealtime(.3f);

        }
    }

    public bool canMove = true;

    Animator thisAnime;
    #region back and forward
    public void GoForward()
    {
        var pos = trGroup.anchoredPosition;


        // Forward moves the strip one 400-unit slot left and passes +1 so MoveTo advances the
        // index; GoBack mirrors this with +400 and -1.
        pos = new Vector2(pos.x - 400, 0);
        thisAnime.SetTrigger("forward");
        // The trigger fires even while a move is running, in which case MoveTo does nothing.
        StartCoroutine(MoveTo(pos, 1));

    }
    public void GoBack()
    {
        var pos = trGroup.anchoredPosition;
        pos = new Vector2(pos.x + 400, 0);
        thisAnime.SetTrigger("back");
        StartCoroutine(MoveTo(pos, -1));
    }

    IEnumerator MoveTo(Vector2 obj, int add)
    {
        if (canMove)
        {
            canMove = false;
            while (trGroup.localPosition.x != obj.x)
            {
                // At 20 units per fixed update, a 400-unit slot takes 20 steps. MoveTowards lands
                // exactly on the target, which ends the loop.
                trGroup.localPosition = Vector2.MoveTowards(trGroup.localPosition, obj, 20f);
                yield return new WaitForFixedUpdate();
            }
            IndexWhichIs += add;
            canMove = true;
            CheckEnding();
        }
    }
    #endregion
    #region UI
    public bool canForw = true;

    public bool canBack;

    void CheckEnding()
    {

        // The last-slide branch is checked first, so with a single slide it wins over the
        // first-slide branch.
        if (IndexWhichIs == indexMax)
        {
            btnForw.SetActive(false);
            btnBack.SetActive(true);
            canBack = true;
            canForw = false;
            ReleaseAdvance();
        }
        else if (IndexWhichIs == 0)
        {
            btnBack.SetActive(false);
            btnForw.SetActive(true);
            canForw = true;
            canBack = false;
        }
        else
        {
            btnForw.SetActive(true);
            btnBack.SetActive(true);
            canBack = true;
            canForw = true;
        }
    }

    bool hasreleased;
    void ReleaseAdvance()
    {
        // hasreleased makes LiberarAvanco(true) fire only once per controller, even if the last
        // slide is reached again.
        if (!hasreleased)
        {
            GeneralScript.instance.LiberarAvanco(true);
            hasreleased = true;
        }
    }
    #endregion

}
