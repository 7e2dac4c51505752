/*
 * Runs the question board: receives a picked question by category and index, shows its text and
 * image, spawns lettered answer buttons, scores the chosen answer onto the board tile, and after
 * each answer either asks for another pick or declares a winner once every question is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class JPB_QuestionManager : MonoBehaviour
{
    public static JPB_QuestionManager instance;
    /// <summary>
    /// Categories are indexed by currentCat and their question lists by currentQuestion.
    /// </summary>
    [SerializeField]
    public JPB_QuestionCategoryBehaviour[] category;
    public int currentCat;
    public int currentQuestion;
    /// <summary>
    /// Total questions left across all categories; two categories of 5 start it at 10.
    /// </summary>
    int questionCount;

    /*MUST HAVE ASSETS*/
    public Transform answerParent;
    /// <summary>
    /// Must hold at least two Text components: letter first, answer text second.
    /// </summary>
    public GameObject answerPrefab;
    public GameObject questionPresentation;

    /*NOT MUST*/
    Image imageUi;
    Text textUi;

    GameObject correctPanel;

    /// <summary>
    /// Labels by answer index, A for 0 through D for 3.
    /// </summary>
    string[] alphabet = new string[]{ "A", "B", "C", "D" };

    JPB_QuestionButtonBehaviour pickedQuestionButton;

    /// <summary>
    /// Uses the second Image and the first Text in this object's children and a scene object named
    /// CorrectPanel.
    /// </summary>
    void Awake()
    {
        instance = this;
        correctPanel = GameObject.Find("CorrectPanel");
        imageUi = GetComponentsInChildren<Image>()[1];
        textUi = GetComponentsInChildren<Text>()[0];
        for (int i = 0; i < category.Length; i++)
        {
            questionCount += category[i].questions.Count;
        }

    }

    /// <summary>
    /// Remembers the board tile so the answer buttons can color it later.
    /// </summary>
    public void ReceiveQuestion(int q, int c, JPB_QuestionButtonBehaviour qBB)
    {
        pickedQuestionButton = qBB;
        currentCat = c;
        currentQuestion = q;
        SetupQuestion();
    }

    public void SetupQuestion()
    {
        // An empty category shows nothing and spawns no answers.
        if (category[currentCat].questions.Count == 0)
        {

        }
        else
        {
            textUi.text = category[currentCat].questions[currentQuestion].questionText;

            // A question without an image turns the image clear instead of leaving the last sprite
            // visible.
            if (category[currentCat].questions[currentQuestion].questionImage != null)
            {
                imageUi.sprite = category[currentCat].questions[currentQuestion].questionImage;
                imageUi.color = Color.white;
            }
            else
            {
                imageUi.color = Color.clear;
            }

            
            PresentQuestion();
            SetupAnswers();
        }

    }

    /// <summary>
    /// One prefab per answer is spawned under answerParent, each knowing its index and the picked
    /// tile.
    /// </summary>
    public void SetupAnswers()
    {
        for (int i = 0; i < category[currentCat].questions[currentQuestion].answers.Length; i++)
        {


            GameObject theButtonJustBeenSpawned = Instantiate(answerPrefab, answerParent, false);
            JPB_AnswerBehaviour a = category[currentCat].questions[currentQuestion].answers[i];
            Text[] t = theButtonJustBeenSpawned.GetComponentsInChildren<Text>();
            t[1].text = a.answerText;
            t[0].text = alphabet[i];
            theButtonJustBeenSpawned.GetComponent<JPB_AnswerButtonBehaviour>().thisBtnId = i;
            theButtonJustBeenSpawned.GetComponent<JPB_AnswerButtonBehaviour>().qBBParent = pickedQuestionButton;
        }


    }
    /// <summary>
    /// Either way the tile is colored and the question counts as used.
    /// </summary>
    public void CheckAnswer(int id, JPB_QuestionButtonBehaviour qBtn)
    {
        if (category[currentCat].questions[currentQuestion].answers[id].isCorrect)
        {
            CorrectAnswer();
            qBtn.ReturnResult(true);
        }
        else
        {
            WrongAnswer();
            qBtn.ReturnResult(false);
        }

    }
    public void CorrectAnswer()
    {

        SoundPlayer.instance.PlaySFX(1);
        NextQuestion();
        
        // Old answer buttons are removed after the next step is triggered, so they don't stack on
        // the next question.
        CleanUpAnswers();
    }

    public void WrongAnswer()
    {
        SoundPlayer.instance.PlaySFX(0);
        NextQuestion();
        
        CleanUpAnswers();

    }

    /// <summary>
    /// With 10 questions, the tenth answer brings the count to 0 and ends the game.
    /// </summary>
    public void NextQuestion()
    {
        questionCount--;
        if(questionCount == 0)
        {
            JPB_StepsManager.instance.DeclareWinner();
        }
        else
        {
            JPB_StepsManager.instance.PickAnotherQuesiton();
        }
    }

    /// <summary>
    /// First Text gets the question, second the category name.
    /// </summary>
    public void PresentQuestion()
    {

        questionPresentation.GetComponentsInChildren<Text>()[0].text = category[currentCat].questions[currentQuestion].questionText;
        questionPresentation.GetComponentsInChildren<Text>()[1].text = category[currentCat].categoryName;
    }

    /// <summary>
    /// Uses the singular for 1: 1 Point, but 3 Points.
    /// </summary>
    public void SetupCorrectScreen(int n)
    {
        correctPanel.GetComponentsInChildren<Text>()[1].text = n +  (n == 1 ? " Point" : " Points") + " to " + JPB_TeamController.instance.teams[JPB_TeamController.instance.currentlyPlayingTeam].teamName + " Team !"; 
       
    }
    

    /// <summary>
    /// The parent itself is among the Transforms returned, so it is skipped by its name
    /// AnswersOrganizer while all its descendants are destroyed.
    /// </summary>
    public void CleanUpAnswers()
    {
        foreach (Transform ts in answerParent.gameObject.GetComponentsInChildren<Transform>())
        {
            if(ts.name != "AnswersOrganizer")
                Destroy(ts.gameObject);
        }
    }
}
