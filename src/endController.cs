/*
 * Controls the end-of-exercise screen. Start shows the QuestionsController hit count over the
 * total and unlocks the buttons after 1.5 real seconds. The first avancar lists each question with
 * its correct option, marks wrong ones, moves every direct child up 75 units and disables the
 * restart button. The second avancar zeroes the counters and calls GeneralScript.FinishExercise.
 * With pronuncia set, the list is skipped and avancar finishes at once. resetar zeroes the
 * counters and calls ResetExercise when GeneralScript allows retries.
 */
using static TypesClass;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;

public class endController : MonoBehaviour
{

    private GeneralScript general;
    /// <summary>
    /// Gates both buttons; waitToFree sets it, and a finish or reset clears it so repeated clicks
    /// do nothing.
    /// </summary>
    private bool canEnd = false;
    private bool showRightWrong = false;

    [SerializeField]
    public GameObject objQuestion;

    [SerializeField]
    public Sprite wrongOpt;

    [SerializeField]
    public Color colorWrong;
    public bool pronuncia = false;

    // Start is called before the first frame update
    void Start()
    {
        general = GeneralScript.instance;
        GameObject.Find("txtAcertos").GetComponent<Text>().text = "You got " + QuestionsController.QAcertos + "/" + QuestionsController.QTotal;
        StartCoroutine(waitToFree());
    }



    public void ListQuestions(List<TypesClass.Questions> quests)
    {
        if (pronuncia)
        {
            return;
        }

        if (!showRightWrong)
        {
            Transform TransformParent = transform.Find("Scroll Questoes").Find("Viewport").Find("Content");
            foreach (TypesClass.Questions quest in quests)
            {
                Text optObj = Instantiate(objQuestion, TransformParent).GetComponent<Text>();
                string val = "";
                Debug.Log(quest.rightQuestion);
                // rightQuestion selects option 1 to 4; any other value leaves the shown answer
                // empty.
                switch (quest.rightQuestion)
                {
                    case 1: val = quest.op1; break;
                    case 2: val = quest.op2; break;
                    case 3: val = quest.op3; break;
                    case 4: val = quest.op4; break;
                }
                string txtquestao = GlobalClasses.ImgOnSentence(quest.enunciado);
                // Statements longer than 24 characters are cut to 24 and given "...", so a
                // 30-character prompt shows its first 24 characters and the ellipsis.
                if (txtquestao.Length > 24)
                {
                    txtquestao = txtquestao.Remove(24);
                    txtquestao += "...";
                }
                optObj.text = txtquestao.Trim() + " - " + val;
                if (!quest.answeredRight)
                {
                    // GetComponentInChildren also checks the row itself, so the first Image found
                    // there gets the wrong-answer sprite and color.
                    Image mark = optObj.gameObject.GetComponentInChildren<Image>();
                    mark.sprite = wrongOpt;
                    mark.color = colorWrong;
                }

            }
            // Stops a later call from adding duplicate rows and moving the layout again.
            showRightWrong = true;

            List<RectTransform> transforms = new List<RectTransform>();
            // Only direct children are collected, and all of them are then moved up by the same 75
            // units.
            for (int i = 0; i < transform.childCount; i++)
            {
                transforms.Add(transform.GetChild(i).GetComponent<RectTransform>());
            }

            for (int i = 0; i < transforms.Count; i++)
            {
                transforms[i].anchoredPosition += new Vector2(0, 75);
            }

        }
    }

    IEnumerator waitToFree()
    {
        yield return new WaitForSecondsRealtime(1.5f);
        canEnd = true;
    }



    public void avancar()
    {
        if (canEnd)
        {

            if (!showRightWrong && !pronuncia)
            {
                ListQuestions(GeneralScript.instance.questions);
                transform.Find("ReiniciarBtn").GetComponent<Button>().interactable = false;
                return;
            }

            // The counters are static, so they are zeroed before leaving and the next exercise
            // starts at 0/0.
            QuestionsController.QAcertos = 0;
            QuestionsController.QTotal = 0;
            general.FinishExercise();
            canEnd = false;
        }
    }


    public void resetar()
    {
        if (canEnd && general.canRetry)
        {

            QuestionsController.QAcertos = 0;
            QuestionsController.QTotal = 0;
            general.ResetExercise();
            canEnd = false;
        }
    }
}
