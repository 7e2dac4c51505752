/*
 * Drives class 12 ("Numbers") through the UI and checks both what the scene shows and what the
 * fake LessonsServer recorded: requests, step updates, posted answers and coins. Each test enters
 * the class with World's helpers, then clicks through its three steps: an exercise of two
 * questions, a fill-in sentence and the ending. Resume seeds the server's kept progress for user
 * 1001 before entering, so a test can start partway through the class. Answer and Click each click
 * an object and then run the engine for a while, so that marking, page changes and server calls
 * settle before the next assertion.
 */
using System.Linq;
using Host;
using Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    public class ClassTests : World
    {
        /// <summary>
        /// Option labels are unique within a question, so First picks the intended option; if no
        /// label matches, First throws and the test fails there.
        /// </summary>
        static QuestOptionControl Option(string text)
        {
            return Current().GetComponentsInChildren<QuestOptionControl>().First(o => o.GetComponentInChildren<Text>().text == text);
        }

        static void Answer(string text)
        {
            // The click must reach the option, since Engine.Click returns false otherwise; the 0.2
            // s run lets the marking appear, such as the green or red Image that the exercise test
            // reads.
            Assert.True(Engine.Click(Option(text).gameObject));
            Engine.Run(0.2f);
        }

        static string EndScreen() { return GameObject.Find("txtAcertos").GetComponent<Text>().text; }
        /// <summary>
        /// Each step-level click is followed by 2 s of engine time, so the page change and the
        /// requests it starts can finish before the caller checks them.
        /// </summary>
        static void Click(string path) { Assert.True(Engine.Click(GameObject.Find(path))); Engine.Run(2f); }

        /// <summary>Resumes the student at a step of class 12, as the server's kept progress says.</summary>
        static void Resume(int step, string answers, int completed = 0)
        {
            // The key pairs the user id with the class id, as idusers and idclasses do.
            // actualExercise is the 0-based step to resume at. answersdb is the comma-separated
            // list that comes back into updateStep.answersdb: "10111, 10122" is restored as two
            // entries in ResumingRestoresTheAnswersAndTheStep.
            LessonsServer.Data.Progress["1001/12"] = new LessonsServer.Progress { idstepclass = 1, actualExercise = step, continueClass = 1, completedClass = completed, idusers = 1001, idclasses = 12, idunits = 1, answersdb = answers };
        }

        [Fact]
        public void OpeningAClassListsItsStepsLockedPastTheProgress()
        {
            EnterClass("Numbers");
            var steps = Steps();
            // With no kept progress only step 0 is reached. Entering alone already posts
            // insertStepClass, before StartClass opens the first question.
            Assert.Equal(3, steps.Length);
            Assert.True(steps[0].reached);
            Assert.False(steps[1].reached);
            Assert.Contains("POST /api/classes/insertStepClass", LessonsServer.Data.Requests);
            StartClass();
            Assert.Contains("How do you say <b>Olá</b> in English?", Current().GetComponentInChildren<TMPro.TextMeshPro>().text);
        }

        [Fact]
        public void ExerciseMarksAnswersShowsTheScoreAndGoesOnToTheNextStep()
        {
            EnterClass("Numbers");
            StartClass();
            // Avancar is absent until the current question has been answered.
            Assert.Null(GameObject.Find("Avancar"));
            Answer("Hello");
            // Child 1 of an option carries the mark: green for a right answer here and red for the
            // wrong one below, which is why the score reads 1/2.
            Assert.Equal(Color.green, Option("Hello").transform.GetChild(1).GetComponent<Image>().color);
            Advance();
            Answer("Good night");
            Assert.Equal(Color.red, Option("Good night").transform.GetChild(1).GetComponent<Image>().color);
            Advance();
            Assert.Equal("You got 1/2", EndScreen());
            // answersdb holds one entry per answered question, in answer order.
            Assert.Equal(new[] { "10111", "10121" }, ApiClass.instance.updateStep.answersdb);
            Click("AvancarBtn");
            // The first AvancarBtn opens a review list with one row per question, hence 2 rows.
            Assert.Equal(2, GameObject.Find("Scroll Questoes/Viewport/Content").transform.childCount);
            Click("AvancarBtn");
            Assert.Contains("I ____ seven years old.", Current().GetComponentInChildren<TMPro.TextMeshPro>().text);
            // Moving on to step 1 removes the exercise step's object and posts giveCoins with 20
            // coins; the last assertion pins the item string APICustomize holds at that point.
            Assert.Null(GameObject.Find("GeneralScript/1"));
            Assert.Equal("20", LessonsServer.Data.CoinsGiven.Last()["coins"]);
            Assert.Equal("eyes_2;cheek_1;face_1;glasses_0", APICustomize.instance.actualItens);
        }

        [Fact]
        public void RetryPopsThisAttemptsAnswersOnce()
        {
            EnterClass("Numbers");
            StartClass();
            Answer("Goodbye");
            Advance();
            Answer("Good morning");
            Advance();
            // Restarting drops this attempt's two answers instead of keeping them beside the new
            // ones.
            Click("ReiniciarBtn");
            Assert.Empty(ApiClass.instance.updateStep.answersdb);
            Answer("Hello");
            Advance();
            Answer("Good morning");
            Advance();
            Assert.Equal("You got 2/2", EndScreen());
            // After one retry no second retry is offered: either the button is not interactable or
            // canRetry is off.
            Assert.False(GameObject.Find("ReiniciarBtn").GetComponent<Button>().interactable && GeneralScript.instance.canRetry);
            // Only the second attempt's answers remain.
            Assert.Equal(new[] { "10111", "10122" }, ApiClass.instance.updateStep.answersdb);
        }

        [Fact]
        public void EndOfClassSendsProgressAndAnswersThenReturnsToTheMenu()
        {
            // Resuming at step 2 puts the student on the ending, so StartClass opens
            // EndingClassControl and the end-of-class requests are sent without any further click.
            Resume(2, "10111, 10122");
            EnterClass("Numbers");
            StartClass();
            Assert.NotNull(Current().GetComponent<EndingClassControl>());
            var update = LessonsServer.Data.StepUpdates.Last();
            Assert.Equal("1", update["completedClass"]);
            Assert.Equal("0", update["continueClass"]);
            // Each entry of the kept "10111, 10122" list is posted as its own user answer.
            Assert.Equal(new[] { "10111", "10122" }, LessonsServer.Data.UserAnswers.Select(a => a["idexerciseanswers"]));
            Assert.Contains(LessonsServer.Data.Requests, r => r.Contains("/api/app/isLastClass/1001/1/12"));
            Click("GeneralScript/2/End");
            // The 11 s run gives the menu scene (build index 0) time to load after End is clicked.
            Engine.Run(11f);
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        }

        [Fact]
        public void LeavingSavesTheProgressAndReturnsToTheMenu()
        {
            EnterClass("Numbers");
            StartClass();
            Answer("Hello");
            Click("Sair");
            Click("GoOutScreen/Yes");
            var update = LessonsServer.Data.StepUpdates.Last();
            // actualExercise stays 0 because the student left inside step 0, yet the one answer
            // given so far is still saved.
            Assert.Equal("0", update["actualExercise"]);
            Assert.Equal("10111", update["answersdb"]);
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        }

        [Fact]
        public void ResumingRestoresTheAnswersAndTheStep()
        {
            Resume(1, "10111, 10122");
            EnterClass("Numbers");
            Assert.True(Steps()[1].reached);
            Assert.False(Steps()[2].reached);
            StartClass();
            Assert.Equal(new[] { "10111", "10122" }, ApiClass.instance.updateStep.answersdb);
            Assert.Contains("I ____ seven years old.", Current().GetComponentInChildren<TMPro.TextMeshPro>().text);
        }

        [Fact]
        public void SkippingStepsNeedsThePasswordAndSavesTheChosenStep()
        {
            APIMenu.licaodecasa = false;
            OpenClass(12, "Numbers");
            Click("BtnSkipSteps");
            GameObject.Find("Password").GetComponent<InputField>().text = "wrong";
            Click("Enter");
            // A wrong password closes the password box instead of opening the step chooser.
            Assert.Null(GameObject.Find("Password"));
            Click("BtnSkipSteps");
            GameObject.Find("Password").GetComponent<InputField>().text = "SKIP_PASSWORD_PLACEHOLDER";
            Click("Enter");
            Click("Next");
            Click("Next");
            // Two Next clicks move the chooser from 1 to 3. The number shown is 1-based while the
            // saved actualExercise is 0-based, so choosing 3 saves "2".
            Assert.Equal("3", GameObject.Find("Nbr").GetComponent<Text>().text);
            Click("Skip");
            Assert.Equal("2", LessonsServer.Data.StepUpdates.Last()["actualExercise"]);
            // The test waits for GeneralScript to rebuild its three steps after the skip before it
            // reads them.
            Assert.True(Engine.RunUntil(() => GeneralScript.instance != null && GeneralScript.instance.stepsReady && Steps().Length == 3));
            Assert.True(Steps()[2].reached);
        }

        [Fact]
        public void TeacherSeesEveryStepAndTheRightOptionAndWritesNothing()
        {
            Login("2001", "teach123", 1);
            EnterClass("Numbers");
            // A teacher sees every step as reached and gets the teacher canvas.
            Assert.All(Steps(), s => Assert.True(s.reached));
            Assert.NotNull(GameObject.Find("CanvasTeacher(Clone)"));
            StartClass();
            // Without any click, the right option's text is coloured (0, .75, 0) and a wrong
            // option cannot be pressed.
            Assert.Equal(new Color(0, .75f, 0, 1), Option("Hello").GetComponentInChildren<Text>().color);
            Assert.False(Option("Goodbye").GetComponent<Button>().interactable);
            Advance();
            // A teacher moves on without answering, and the fill-in step then shows the completed
            // sentence.
            Advance();
            Click("AvancarBtn");
            Click("AvancarBtn");
            Assert.Contains("I am seven years old.", Current().GetComponentInChildren<TMPro.TextMeshPro>().text);
            // Nothing is written for a teacher: no step insert or update and no coins.
            Assert.DoesNotContain(LessonsServer.Data.Requests, r => r.Contains("insertStepClass") || r.Contains("updateStepClass") || r.Contains("giveCoins"));
        }

        [Fact]
        public void TeacherLeavesTheEndingScreen()
        {
            Login("2001", "teach123", 1);
            OpenClass(12, "Numbers");
            // BtnSelectThis on step 2 lets the teacher jump straight to the ending.
            Assert.True(Engine.Click(Steps()[2].transform.Find("BtnSelectThis").gameObject));
            StartClass();
            Click("GeneralScript/2/End");
            Engine.Run(11f);
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            // Leaving the ending as a teacher saves no step update.
            Assert.Empty(LessonsServer.Data.StepUpdates);
        }
    }
}
