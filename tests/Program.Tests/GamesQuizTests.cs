/*
 * Plays each answer-button quiz from its first question to its end. StartGame gets a Quiz builder
 * that adds the game component, fills its question list and creates the named buttons, texts,
 * animators and audio sources it reads. Each test then clicks objects by name through Engine and
 * checks labels, colors, sprites, animator flags and audio after each pick, and finishes with
 * AssertEnded. Find uses GameObject.Find, so a test only reaches active objects, and a name shared
 * by several objects resolves to just one of them. Timer adds GameOverPanel and Counter for both
 * timed quizzes, and the last test drives Counter's limit to make them run out of time.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program.Tests.Quiz;

namespace Program.Tests
{
    /// <summary>Answer-button games (NewCtrlQuestions, L9Ctrl, ControllerQuestions, ImgA, M2A2G4, OD doors, the timed picture quiz) from their game step, and the timed quiz running out of time.</summary>
    public class GamesQuizTests : GameTest
    {
        [Fact]
        public void NewCtrlQuestionsMarksAWrongPickAndWins()
        {
            StartGame("NewCtrl", NewCtrl);
            // Options are clicked only once "Button" has turned interactable; RunUntil returns
            // false if that does not happen within its limit of 5, which fails the test.
            Assert.True(Engine.RunUntil(() => Find<Button>("Button").interactable, 5));
            Assert.True(Engine.Click(Find("Op1")));
            // Op1 holds "cat" while the first row's Certo is "dog", so this pick is wrong and the
            // test expects the game to write "Wrong" into its label.
            Assert.Equal("Wrong", Find<Text>("TextOp1").text);
            Assert.True(Engine.Click(Find("Op2")));
            // Op2 holds "dog", the right answer, so the game is expected to load the second row:
            // its statement, "red" on Op1, and Op3 back to white from the gray the builder gave
            // it.
            Assert.Equal("What is hot?", Find<Text>("Enunciado").text);
            Assert.Equal("red", Find<Text>("TextOp1").text);
            Assert.Equal(Color.white, Find<Image>("Op3").color);
            // "sun" is Questao2 of the second row, so clicking Op2 again answers the last question
            // and the game is expected to end won.
            Assert.True(Engine.Click(Find("Op2")));
            AssertEnded(true);
        }

        [Fact]
        public void L9CtrlShowsItsStatementAndWins()
        {
            StartGame("L9", L9);
            // The statement must already be visible at start, with its alpha above zero.
            Assert.True(Find<Text>("Enunciado").color.a > 0);
            Assert.True(Engine.Click(Find("Op1")));
            Assert.Equal("Wrong", Find<Text>("TextOp1").text);
            Assert.True(Engine.Click(Find("Op2")));
            var statement = Find<Text>("Enunciado");
            Assert.Equal("2 + 2", statement.text);
            // Both rows give cenn an alpha of 0, yet the statement's color is expected to be blue
            // with alpha 255 in Color's float components, so the test does not expect cenn to be
            // copied unchanged.
            Assert.Equal(new Color(0, 0, 1, 255), statement.color);
            // "4" is Certo for "2 + 2", and Op4 holds it.
            Assert.True(Engine.Click(Find("Op4")));
            AssertEnded(true);
        }

        [Fact]
        public void ControllerQuestionsHidesAWrongOptionAndWins()
        {
            var g = StartGame("Ctrl", Ctrl);
            // GameObject.Find skips inactive objects, so a null here means the answer buttons stay
            // hidden until SetQuestion runs.
            Assert.Null(Find("Q1"));
            // SendMessage calls SetQuestion by name on every component of the game object, the way
            // an animation event would reach it.
            g.SendMessage("SetQuestion");
            Assert.Equal("1 + 1", Find<Text>("Enunciado").text);
            Assert.True(Engine.Click(Find("Q1")));
            // Q1 holds "1", which is wrong for rightAnswer 2, and after the click it can no longer
            // be found, so the wrong option has been deactivated.
            Assert.Null(Find("Q1"));
            Assert.True(Engine.Click(Find("Q2")));
            // Q2 answers the first question, and the game's Animator integer "index" is expected
            // to read 2 afterwards.
            Assert.Equal(2, g.GetComponent<Animator>().GetInteger("index"));
            g.SendMessage("SetQuestion");
            Assert.Equal("3", Find<Text>("q3").text);
            // With Counter's limit of 60, its display is expected to read "000 59" at this point.
            Assert.Equal("000 59", Find<Text>("Time").text);
            // Q4 passes 4, which is rightAnswer for "2 + 2".
            Assert.True(Engine.Click(Find("Q4")));
            Assert.True(Find<Animator>("YouWinPanel").GetBool("done"));
            AssertEnded(true);
            // Winning ControllerQuestions is expected to send no page call at all.
            Assert.Empty(Engine.PageCalls());
        }

        [Fact]
        public void ImgAPicturesDisableAWrongPickAndWin()
        {
            var g = StartGame("ImgA", ImgA);
            Assert.Equal("Which is the cat?", Find<Text>("Question").text);
            Assert.Equal("dog", Find<Image>("A0").sprite.name);
            Assert.True(Engine.Click(Find("A0")));
            // A0 shows the dog while the question asks for the cat, so the game's own Animator
            // must get the "Wrong" trigger.
            Assert.True(g.GetComponent<Animator>().WasTriggered("Wrong"));
            // Engine.Click returns false here, because the wrong button has been disabled.
            Assert.False(Engine.Click(Find("A0")));
            Assert.True(Engine.Click(Find("A1")));
            // SetupQuestion moves to the second question, where A0 holds the sun picture, the
            // right one.
            g.SendMessage("SetupQuestion");
            Assert.Equal("Which is the sun?", Find<Text>("Question").text);
            Assert.Equal("sun", Find<Image>("A0").sprite.name);
            Assert.True(Engine.Click(Find("A0")));
            Assert.True(Find<Animator>("Finish").WasTriggered("Success"));
            AssertEnded(true);
        }

        [Fact]
        public void M2A2G4PlaysWrongFeedbackAndWins()
        {
            StartGame("M2A2G4", M2A2G4);
            // The first question shows its apple sprite. Its answers come from Answers("apple",
            // "apple", "banana", "apple"), so A0 and A2 are right and A1 is wrong.
            Assert.Equal("apple", Find<Image>("Picture").sprite.name);
            Assert.True(Engine.Click(Find("A1")));
            // A wrong pick plays the Feedback audio and disables the button that was picked.
            Assert.True(Find<AudioSource>("Feedback").isPlaying);
            Assert.False(Find<Button>("A1").interactable);
            // A0 and A2 are both right, and both are clicked before the game moves on.
            Assert.True(Engine.Click(Find("A0")));
            Assert.True(Engine.Click(Find("A2")));
            // Advancing game time by 1.2 lets the game move to the second question after the right
            // picks.
            Engine.Run(1.2f);
            Assert.Equal("A yellow fruit", Find<Text>("Question").text);
            // The second question has no questionImage, so the picture is expected to turn clear.
            Assert.Equal(Color.clear, Find<Image>("Picture").color);
            // The second question has two answers, so the third button A2 is expected to be
            // inactive.
            Assert.Null(Find("A2"));
            Assert.True(Engine.Click(Find("A1")));
            Assert.True(Find<Animator>("Finish").WasTriggered("Success"));
            AssertEnded(true);
        }

        [Fact]
        public void OdDoorsGiveFeedbackOnAWrongAnswerAndWin()
        {
            var g = StartGame("OD", OD);
            // Opening Door0 shows the first question, swaps in the door's "open" sprite and
            // disables the door.
            Assert.True(Engine.Click(Find("Door0")));
            Assert.Equal("Is an elephant big?", Find<Text>("QuestionTxt").text);
            Assert.Equal("open", Find<Image>("Door0").sprite.name);
            Assert.False(Find<Button>("Door0").interactable);
            // A1 is "no", which is wrong for "Is an elephant big?", so Feedback plays. A0 ("yes")
            // then triggers "Correct".
            Assert.True(Engine.Click(Find("A1")));
            Assert.True(Find<AudioSource>("Feedback").isPlaying);
            Assert.True(Engine.Click(Find("A0")));
            Assert.True(g.GetComponent<Animator>().WasTriggered("Correct"));
            Assert.True(Engine.Click(Find("Door1")));
            // Door1 brings up the mouse question, whose second answer "no" is the correct one.
            Assert.Equal("no", Find("A1").GetComponentInChildren<Text>().text);
            Assert.True(Engine.Click(Find("A1")));
            AssertEnded(true);
        }

        [Fact]
        public void TimedPictureQuizIgnoresAWrongAnswerAndWins()
        {
            // The quiz has a limit of 60 and two questions, cat then sun.
            var g = StartGame("Timed", t => Timed(t, 60, 2));
            Assert.Equal("dog", Find<Text>("Label").text);
            // B0 is "dog", wrong for correctAnswer 1. The container stays interactable, so the
            // game takes no action on a wrong pick.
            Assert.True(Engine.Click(Find("B0")));
            Assert.True(Find<CanvasGroup>("ButtonContainer").interactable);
            Assert.True(Engine.Click(Find("B1")));
            // B1 is "cat", the right answer, and the test expects the container to lock the
            // buttons afterwards.
            Assert.False(Find<CanvasGroup>("ButtonContainer").interactable);
            g.SendMessage("PauseTimer");
            var shown = Find<Text>("Time").text;
            // While paused, 2.5 of game time must leave the shown time unchanged.
            Engine.Run(2.5f);
            Assert.Equal(shown, Find<Text>("Time").text);
            g.SendMessage("ResumeTimer");
            Engine.Run(3);
            g.SendMessage("RestartTimer");
            Engine.Step();
            // After RestartTimer and one frame, the display is back at its just-started value for
            // a limit of 60, and the second picture is up.
            Assert.Equal("000 59", Find<Text>("Time").text);
            Assert.Equal("sun", Find<Image>("Picture").sprite.name);
            // B2 is "sun", which matches correctAnswer 2 of the second question.
            Assert.True(Engine.Click(Find("B2")));
            AssertEnded(true);
        }

        /// <summary>The rule: a timed quiz that runs out of time is failed and tells the page (ControllerQuestions; the timed picture quiz also when played again from its card).</summary>
        [Fact]
        public void TimedQuizzesRunningOutOfTimeAreFailedEachPlay()
        {
            StartGame("Ctrl", Ctrl);
            // Lowering Counter's limit to 1 after start makes the ControllerQuestions timer run
            // out during AssertEnded.
            Find<TimerScript>("Counter").limitTime = 1;
            AssertEnded(false);
            Assert.Equal("FailedGame", Engine.PageCalls().Last());
            // Exactly one FailedGame call is expected, so the timeout must not report more than
            // once.
            Assert.Single(Engine.PageCalls(), c => c == "FailedGame");
            // A limit of 3 and a single question; the loop plays it twice, the second time by
            // replaying from its card.
            StartGame("Timed", t => Timed(t, 3, 1));
            for (int play = 0; play < 2; play++)
            {
                if (play > 0)
                {
                    // Replay starts from the card button, waits until GameControl has created the
                    // game, then steps one frame so the new game runs before the checks.
                    Assert.True(Engine.Click(Find("GeneralScript/2/StartGame")));
                    Assert.True(Engine.RunUntil(() => GameControl.instance.gameCreate != null, 5));
                    Engine.Step();
                }
                // QuestionManager.failedGame is static, so the second pass also checks that
                // replaying has reset it.
                Assert.False(QuestionManager.failedGame);
                // The page-call count is taken before the timeout, so the last check can require
                // exactly one new call per play.
                int calls = Engine.PageCalls().Length;
                var over = Find<Animator>("GameOverPanel");
                Assert.True(Engine.RunUntil(() => GameControl.instance.failedGame, 5));
                // Running out of time sets the static flag and the GameOverPanel's "done" bool
                // together.
                Assert.True(QuestionManager.failedGame && over.GetBool("done"));
                Assert.True(Engine.PageCalls().Length > calls);
                Assert.Equal("FailedGame", Engine.PageCalls().Last());
                AssertEnded(false);
                Assert.Equal(calls + 1, Engine.PageCalls().Length);
            }
        }
    }

    /// <summary>Builders of the quiz prefabs, as their scenes hold them.</summary>
    static class Quiz
    {
        /// <summary>
        /// GameObject.Find returns only active objects; Find&lt;T&gt; throws a
        /// NullReferenceException when nothing with that name is active.
        /// </summary>
        public static GameObject Find(string name) { return GameObject.Find(name); }
        public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
        /// <summary>
        /// 22050 mono samples at 44100 Hz give a half-second clip carrying the given name.
        /// </summary>
        public static AudioClip Clip(string name) { return AudioClip.Create(name, 22050, 1, 44100, false); }
        /// <summary>
        /// A 4x4 sprite named after what it shows, so tests can compare sprite.name.
        /// </summary>
        public static Sprite Picture(string name)
        {
            var s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            s.name = name;
            return s;
        }
        static AudioSource Sound(GameObject g, string name) { return Build.Add<AudioSource>(g, name); }

        /// <summary>A button with a label child.</summary>
        static Text Option(GameObject g, string button, string label) { return Build.Text(Build.Button(g, button).gameObject, label); }

        /// <summary>
        /// The A10D1AudioSystem sits on a child named "Feedback" with its own AudioSource, which is
        /// the source the tests check for isPlaying.
        /// </summary>
        static void Feedback(GameObject g)
        {
            var f = Build.Add<A10D1AudioSystem>(g, "Feedback");
            f.gameObject.AddComponent<AudioSource>();
            f.correct = Clip("right");
            f.wrong = Clip("wrong");
        }

        /// <summary>
        /// Both timed quizzes get this: a GameOverPanel animator and a Counter whose display is a
        /// "Time" text under it.
        /// </summary>
        static TimerScript Timer(GameObject g, float limit)
        {
            Build.Add<Animator>(g, "GameOverPanel");
            var t = Build.Add<TimerScript>(g, "Counter");
            t.limitTime = limit;
            t.display = Build.Text(t.gameObject, "Time");
            return t;
        }

        public static void NewCtrl(GameObject g)
        {
            // Two rows; the right answer of each sits in Questao2.
            var c = g.AddComponent<NewCtrlQuestions>();
            c.Questoes.Add(new NewCtrlQuestions.Opcao { Questao1 = "cat", Questao2 = "dog", Questao3 = "bird", Enunciado = "Who barks?", Certo = "dog" });
            c.Questoes.Add(new NewCtrlQuestions.Opcao { Questao1 = "red", Questao2 = "sun", Questao3 = "sea", Enunciado = "What is hot?", Certo = "sun" });
            c.audioSource = Sound(g, "Voice");
            c.audioAcertos = Sound(g, "Fx");
            c.audioCompleto = Sound(g, "Dialogue");
            c.audioClips = new[] { Clip("q1"), Clip("q2") };
            c.audiosDialogo = new[] { Clip("hello") };
            c.correct = Clip("right");
            c.wrong = Clip("wrong");
            Build.Button(g, "Button");
            Build.Text(g, "Enunciado");
            // Each button Op1..Op3 has a label TextOp1..3, and clicking it hands that label to
            // VerificaResposta.
            for (int i = 1; i <= 3; i++) Answer(c, Option(g, "Op" + i, "TextOp" + i));
            g.transform.Find("Op3").GetComponent<Image>().color = Color.gray; // tinted; the next question shows it white
        }
        /// <summary>
        /// Option puts the label under its button, so the label's parent holds the Button that gets
        /// the listener.
        /// </summary>
        static void Answer(NewCtrlQuestions c, Text t) { t.transform.parent.GetComponent<Button>().onClick.AddListener(() => c.VerificaResposta(t)); }

        public static void L9(GameObject g)
        {
            var c = g.AddComponent<L9Ctrl>();
            // Certo matches an option by text: "2" is Op2 for the first row, and "4" is Op4 for
            // the second.
            c.Questoes.Add(new L9Ctrl.Opcao { Op1 = "1", Op2 = "2", Op3 = "3", Op4 = "4", Certo = "2", Enunciado = "1 + 1", cenn = new Color(0, 0, 1, 0) });
            c.Questoes.Add(new L9Ctrl.Opcao { Op1 = "1", Op2 = "2", Op3 = "3", Op4 = "4", Certo = "4", Enunciado = "2 + 2", cenn = new Color(0, 0, 1, 0) });
            c.audioAcertos = Sound(g, "Fx");
            c.audioCompleto = Sound(g, "Dialogue");
            c.audiosDialogo = new[] { Clip("hello") };
            c.correct = Clip("right");
            c.wrong = Clip("wrong");
            Build.Text(g, "Enunciado");
            for (int i = 1; i <= 4; i++) Answer(c, Option(g, "Op" + i, "TextOp" + i));
        }
        static void Answer(L9Ctrl c, Text t) { t.transform.parent.GetComponent<Button>().onClick.AddListener(() => c.VerificaResposta(t)); }

        public static void Ctrl(GameObject g)
        {
            var q = g.AddComponent<Questions>();
            q.hasTitle = true;
            // rightAnswer counts from 1, as Answer passes i = 1..4 for Q1..Q4; rightAnswer 2 is Q2
            // holding "2".
            q.questions.Add(new Questions.QuestionInfo { enunciado = "1 + 1", question1 = "1", question2 = "2", question3 = "3", question4 = "4", rightAnswer = 2 });
            q.questions.Add(new Questions.QuestionInfo { enunciado = "2 + 2", question1 = "1", question2 = "2", question3 = "3", question4 = "4", rightAnswer = 4 });
            g.AddComponent<Animator>();
            var c = g.AddComponent<ControllerQuestions>();
            Build.Add<Animator>(g, "YouWinPanel");
            Build.Text(g, "Enunciado");
            // Labels are named q1..q4 and their buttons Q1..Q4.
            for (int i = 1; i <= 4; i++) Answer(c, i, Option(g, "Q" + i, "q" + i));
            Timer(g, 60);
        }
        static void Answer(ControllerQuestions c, int n, Text t) { t.transform.parent.GetComponent<Button>().onClick.AddListener(() => c.Answer(n)); }

        public static void ImgA(GameObject g)
        {
            var m = g.AddComponent<ImgA_QuestionManager>();
            g.AddComponent<Animator>();
            m.finishAnim = Build.Add<Animator>(g, "Finish");
            m.questionTxt = Build.Text(g, "Question");
            m.answerOrganizer = Build.Child(g, "Answers").transform;
            // The answer buttons get no onClick listener here; they only carry ImgA_AnswerBtn.
            for (int i = 0; i < 2; i++) Build.Button(m.answerOrganizer.gameObject, "A" + i).gameObject.AddComponent<ImgA_AnswerBtn>();
            foreach (var (text, pictures) in new[] { ("Which is the cat?", new[] { "dog", "cat" }), ("Which is the sun?", new[] { "sun", "moon" }) })
                m.questions.Add(new ImgA_Question { questionStr = text, answers = pictures.Select(p => new ImgA_AnswerClass { spr = Picture(p), isCorrect = text.Contains(p) /* the picture the question names */ }).ToList() });
        }

        public static void M2A2G4(GameObject g)
        {
            var m = g.AddComponent<M2A2G4_Questionmanager>();
            g.AddComponent<Animator>();
            Feedback(g);
            m.finishAnim = Build.Add<Animator>(g, "Finish");
            m.questionTxt = Build.Text(g, "Question");
            m.questionImg = Build.Add<Image>(g, "Picture");
            m.answersContainer = Build.Child(g, "AnswerOrganizer").transform;
            // Three buttons A0..A2 share the label name "Label", so the tests reach them only
            // through the button names.
            for (int i = 0; i < 3; i++) Option(m.answersContainer.gameObject, "A" + i, "Label").transform.parent.gameObject.AddComponent<M2A2G4_AnswerButton>();
            Build.Text(m.answersContainer.gameObject, "Hint");
            m.questions.Add(new M2A2G4_QuestionClass { questionStr = "A red fruit", questionImage = Picture("apple"), answers = Answers("apple", "apple", "banana", "apple") });
            m.questions.Add(new M2A2G4_QuestionClass { questionStr = "A yellow fruit", answers = Answers("banana", "grape", "banana") });
        }
        /// <summary>
        /// The first argument names the right answer and the rest become the answer list, so
        /// ("apple", "apple", "banana", "apple") yields true, false, true.
        /// </summary>
        static List<M2A2G4_AnswerClass> Answers(string right, params string[] all)
        {
            return all.Select(a => new M2A2G4_AnswerClass { answerStr = a, isCorrect = a == right }).ToList();
        }

        public static void OD(GameObject g)
        {
            var m = g.AddComponent<OD_Question_Manager>();
            g.AddComponent<Animator>();
            Feedback(g);
            Build.Text(g, "QuestionTxt");
            var answers = Build.Child(g, "AnswerOrganizer");
            var doors = Build.Child(g, "DoorOrganizer");
            for (int i = 0; i < 2; i++)
            {
                // Answer buttons A0 and A1 share their two slots between both questions; each door
                // gets the same "open" sprite.
                Option(answers, "A" + i, "Label").transform.parent.gameObject.AddComponent<OD_Answer_Btn>();
                Build.Button(doors, "Door" + i).gameObject.AddComponent<OD_Door_Btn>().opened = Picture("open");
            }
            // The answers initializer has no "new", so it calls Add on the list that
            // OD_Question_Class already holds.
            m.questions.Add(new OD_Question_Class { questionTxt = "Is an elephant big?", answers = { new OD_Answer_Class { answerTxt = "yes", isCorrect = true }, new OD_Answer_Class { answerTxt = "no" } } });
            m.questions.Add(new OD_Question_Class { questionTxt = "Is a mouse big?", answers = { new OD_Answer_Class { answerTxt = "yes" }, new OD_Answer_Class { answerTxt = "no", isCorrect = true } } });
        }

        /// <summary>The timed picture quiz: picture questions (cat, then sun) with three answer buttons, a Counter with the time limit, a TimerSpy for animation events.</summary>
        public static void Timed(GameObject g, float limit, int count)
        {
            var m = g.AddComponent<QuestionManager>();
            g.AddComponent<Animator>();
            g.AddComponent<TimerSpy>();
            m.questionImage = Build.Add<Image>(g, "Picture");
            var container = Build.Add<CanvasGroup>(g, "ButtonContainer").gameObject;
            for (int i = 0; i < 3; i++)
            {
                var b = Build.Button(container, "B" + i);
                var behaviour = b.gameObject.AddComponent<ButtonBehaviour>();
                behaviour.thisText = Build.Text(b.gameObject, "Label");
                // Each button's click runs its own ButtonBehaviour.TestAnswer.
                b.onClick.AddListener(behaviour.TestAnswer);
                // Buttons go into m.buttons in the order B0, B1, B2, so correctAnswer 1 means B1.
                m.buttons.Add(b.gameObject);
            }
            m.questions.Add(new Question { thisQuestionSprite = Picture("cat"), answers = new List<string> { "dog", "cat", "cow" }, correctAnswer = 1 });
            // With count 1 the quiz holds only the cat question.
            if (count > 1) m.questions.Add(new Question { thisQuestionSprite = Picture("sun"), answers = new List<string> { "moon", "star", "sun" }, correctAnswer = 2 });
            Timer(g, limit);
        }
    }
}
