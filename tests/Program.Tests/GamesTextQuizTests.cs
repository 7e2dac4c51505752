/*
 * Plays the text-based quizzes, the dropdown, staged, clothes, plane, QFP and JPB games, through
 * to their win or loss. TQ.Options builds buttons Op1..On whose click sends their label Text to
 * VerificaResposta on the root object, and TQ.Questions fills a game's Questoes list by reflection
 * from "statement|right|options" rows. Most games are assembled inline in StartGame; QFP and JPB
 * build their questions, answers and team panels from Build.Prefab templates. Tap fails the test
 * when a click is refused, and Shown reads an active Text by name. Each test then checks labels,
 * colors, sounds, animator flags and page calls.
 */
using System;
using System.Collections;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program.Tests.TQ;

namespace Program.Tests
{
    public class GamesTextQuizTests : GameTest
    {
        /// <summary>
        /// One scene serves all five controllers: Set skips any field the type does not declare,
        /// and Questions fills whatever string fields each row type has.
        /// </summary>
        [Theory]
        [InlineData(typeof(ControlQuestions1))]
        [InlineData(typeof(ControlQuestionsA))]
        [InlineData(typeof(Ctrl292))]
        [InlineData(typeof(CtrlSports7))]
        [InlineData(typeof(CtrlImagesA9))]
        public void OptionQuizPlaysToTheWin(Type type)
        {
            StartGame(type.Name, g =>
            {
                var c = g.AddComponent(type);
                // The labels start empty; the row data decides which options the game writes into
                // them.
                var b = Options(g, "", "", "", "");
                Build.Text(g, "Enunciado");
                Build.Add<Animator>(g, "MainAnimation");
                Build.Add<Image>(g, "Image");
                Build.Add<Image>(g, "ImageSport");
                Set(c, "audio", g.AddComponent<AudioSource>());
                for (int i = 1; i <= 3; i++) Set(c, "imgOp_0" + i, b[i - 1].image);
                // "Which one barks?|dog|cat|dog|cow|hen" puts "Which one barks?" into enunciado
                // and "dog" into certo. The other string fields take "cat", "dog", "cow", "hen" in
                // turn, so the second option field holds "dog".
                Questions(c, "Which one barks?|dog|cat|dog|cow|hen", "The sky is...|blue|red|green|blue|pink");
            });
            Assert.Equal("dog", Shown("TextOp2"));
            Tap("Op2");
            // After the right pick the second row is shown, with "red" in its first option.
            Assert.Equal("red", Shown("TextOp1"));
            Tap("Op1");
            Assert.Equal("Wrong", Shown("TextOp1"));
            // Op3 holds "blue", which is certo of the second row.
            Tap("Op3");
            // ended is still false right after the last right pick, so the win is expected to
            // register later than the click.
            Assert.False(GameControl.instance.ended);
            AssertEnded(true);
        }

        [Fact]
        public void WeatherIsAnsweredThroughTheDropdown()
        {
            // The clip is kept so the test can check by reference that a wrong answer loads it
            // into the game's AudioSource.
            AudioClip wrong = null;
            StartGame("CtrlWeather", g =>
            {
                var c = g.AddComponent<CtrlWeather>();
                c.audio = g.AddComponent<AudioSource>();
                c.wrong = wrong = Resources.Load<AudioClip>("wrong");
                c.dropAnswers = Build.Add<Dropdown>(g, "Dropdown");
                c.dropAnswers.captionText = c.dropAnswers.gameObject.AddComponent<Text>();
                // Option 0 is empty, 1 is "sunny" and 2 is "rainy"; setting value updates
                // captionText, and the Check button sends that text.
                c.dropAnswers.options.AddRange(new[] { "", "sunny", "rainy" }.Select(o => new Dropdown.OptionData(o)));
                Build.Text(g, "Enunciado");
                c.objCanvasWait = Build.Child(g, "Wait");
                Build.Add<Image>(c.objCanvasWait, "Flash");
                c.objCanvasWait.SetActive(false);
                Build.Button(g, "Check", () => c.VerificaResposta(c.dropAnswers.captionText));
                Questions(c, "It is hot.|sunny", "Take an umbrella.|rainy");
            });
            var drop = GameObject.Find("Dropdown").GetComponent<Dropdown>();
            Assert.Equal("It is hot.", Shown("Enunciado"));
            // "rainy" is wrong for "It is hot.", whose certo is "sunny".
            drop.value = 2;
            Tap("Check");
            Assert.Same(wrong, GameObject.Find("Game").GetComponent<AudioSource>().clip);
            drop.value = 1;
            Tap("Check");
            Assert.Equal("Take an umbrella.", Shown("Enunciado"));
            Engine.Run(1f);
            // One second after a right answer, the test expects the caption cleared and the Wait
            // canvas inactive again.
            Assert.Equal("", Shown("Dropdown"));
            Assert.Null(GameObject.Find("Wait"));
            drop.value = 2;
            Tap("Check");
            AssertEnded(true);
        }

        [Fact]
        public void SeasonsShowTheNextStage()
        {
            StartGame("CtrlEstacoes", g =>
            {
                var c = g.AddComponent<CtrlEstacoes>();
                Build.Add<Image>(g, "People1").gameObject.AddComponent<AudioSource>();
                Build.Add<Image>(g, "bg");
                Build.Text(g, "Enunciado", "I wear ___________");
                Build.Text(g, "Enunciados", "Winter");
                c.stage1 = Build.Child(g, "Stage1"); c.stage2 = Build.Child(g, "Stage2");
                // Both stages use the names Op1..Op3. Stage2 is deactivated, so Find resolves
                // those names to Stage1's buttons until the stage switch.
                Options(c.stage1, "hat", "coat", "boots"); Options(c.stage2, "scarf", "cap", "shorts");
                c.stage2.SetActive(false);
                Questions(c, "I wear a coat.|coat|Winter", "I wear shorts.|shorts|Summer");
                // The audio clip is not a string field, so it is set after Questions has created
                // the row.
                c.Questoes[0].audio = Resources.Load<AudioClip>("coat");
            });
            // Op1 "hat" is a wrong pick; Op2 "coat" is right and fills the sentence in.
            Tap("Op1");
            Tap("Op2");
            Assert.Equal("I wear a coat.", Shown("Enunciado"));
            Assert.Equal("Respondido", Shown("TextOp2"));
            // After 1.1 of game time, People1's AudioSource is expected to hold the row's "coat"
            // clip.
            Engine.Run(1.1f);
            Assert.Equal("coat", GameObject.Find("People1").GetComponent<AudioSource>().clip.name);
            Engine.Run(3f);
            Assert.Equal("Summer", Shown("Enunciados"));
            Assert.Equal("I wear ___________", Shown("Enunciado"));
            Assert.Null(GameObject.Find("Stage1"));
            // Stage1 is now inactive, so Op3 is Stage2's "shorts", the right answer of the second
            // row.
            Tap("Op3");
            AssertEnded(true);
        }

        [Fact]
        public void ClothesCountEachRightAnswerOnce()
        {
            StartGame("GameClothe09", g =>
            {
                var c = g.AddComponent<GameClothe09>();
                g.AddComponent<Animator>();
                c.audioAcertos = g.AddComponent<AudioSource>();
                c.audioEnun = Build.Add<AudioSource>(g, "Narration");
                c.audiosDialogo = new[] { ChoiceKit.Clip(), ChoiceKit.Clip(), ChoiceKit.Clip() }; c.dialogo2 = new[] { ChoiceKit.Clip() };
                Build.Text(g, "Acertos 1"); Build.Text(g, "Acertos 2");
                Build.Button(g, "Next", c.ChangeEtapa);
                foreach (var name in "A0 A1 A2 A3 A4 A5 A6 B1 B2 B3 B4 B5".Split(' '))
                {
                    var o = Build.Button(g, name).gameObject.AddComponent<GameClothe09Objs>();
                    // A0 and B1..B5 are "summer" and A1..A6 are "winter", so stage one has six
                    // right objects and stage two has five.
                    o.text = name == "A0" ? "summer" : name[0] == 'A' ? "winter" : "summer";
                    o.GetComponent<Button>().onClick.AddListener(o.ChooseThis);
                }
                // The statements are empty and certo is "winter" for the first stage and "summer"
                // for the second.
                Questions(c, "|winter", "|summer");
            });
            // A0 is a summer item, so it does not count; the first winter item makes the counter
            // "1 / 6".
            Tap("A0");
            Tap("A1");
            Assert.Equal("1 / 6", Shown("Acertos 1"));
            // An object already counted refuses a second click, so no answer is counted twice.
            Assert.False(Engine.Click(GameObject.Find("A1")));
            foreach (var i in "23456") Tap("A" + i);
            Assert.Equal("6 / 6", Shown("Acertos 1"));
            Tap("Next");
            Engine.Run(1.5f);
            Assert.False(GameObject.Find("Narration").GetComponent<AudioSource>().isPlaying);
            foreach (var i in "1234") Tap("B" + i);
            Assert.Equal("4 / 5", Shown("Acertos 2"));
            // Four of five right items are not enough to end the game, even after time passes.
            Engine.Run(0.5f);
            Assert.False(GameControl.instance.ended);
            Tap("B5");
            AssertEnded(true);
        }

        [Fact]
        public void PlaneWinsOrLosesItsLivesAndTellsThePage()
        {
            StartGame("L20Plane", Plane);
            Assert.True(GameObject.Find("Plane0").GetComponent<Animator>().GetBool("Appear"));
            // Taps Op1, Op1, Op3 and Op2. Lives then read "04" down from "05", so exactly one of
            // these four picks was wrong.
            foreach (var i in "1132") Tap("Op" + i);
            Engine.Step();
            Assert.Equal("04", Shown("Vidas"));
            Assert.Null(GameObject.Find("Plane2"));
            Assert.Equal("Japan", Shown("TextOp1"));
            Tap("Op2");
            AssertEnded(true);
            // Assert.Single with a value requires exactly one FinishedGame among the page calls.
            Assert.Single(Engine.PageCalls(), "FinishedGame");
            Assert.DoesNotContain("FailedGame", Engine.PageCalls());
            StartGame("L20Plane", Plane);
            // Repeated Op2 picks in a fresh game are expected to use up the lives and fail it,
            // with one FailedGame call.
            for (int i = 0; i < 5; i++) Tap("Op2");
            AssertEnded(false);
            Assert.Single(Engine.PageCalls(), "FailedGame");
        }

        static void Plane(GameObject g)
        {
            var c = g.AddComponent<L20Plane_Controller>();
            // Op1..Op3 are wired to Botao1..Botao3, and every label starts as "Brazil" until the
            // game writes its own.
            UnityEngine.Events.UnityAction[] act = { c.Botao1, c.Botao2, c.Botao3 };
            var t = Enumerable.Range(0, 3).Select(i => Build.Text(Build.Button(g, "Op" + (i + 1), act[i]).gameObject, "TextOp" + (i + 1), "Brazil")).ToArray();
            c.Btn1 = t[0]; c.Btn2 = t[1]; c.Btn3 = t[2];
            c.Vidas = Build.Text(g, "Vidas", "05"); c.Distancia = Build.Text(g, "Distancia");
            // Eight animators Plane0..Plane7: the first four fill Anime1..4, the rest AnimeA1..4.
            var a = Enumerable.Range(0, 8).Select(i => Build.Add<Animator>(g, "Plane" + i)).ToArray();
            c.Anime1 = a[0]; c.Anime2 = a[1]; c.Anime3 = a[2]; c.Anime4 = a[3];
            c.AnimeA1 = a[4]; c.AnimeA2 = a[5]; c.AnimeA3 = a[6]; c.AnimeA4 = a[7];
            c.Win = Build.Add<CanvasGroup>(g, "Win"); c.Fail = Build.Add<CanvasGroup>(g, "Fail");
            c.Win.alpha = c.Fail.alpha = 0;
        }

        [Fact]
        public void QfpRevealsThePicksAndEnds()
        {
            // Answers are listed depth-first, two per question ("right" then "wrong"), so Pick(q,
            // a) clicks index q*2 + a.
            StartQfp(3);
            // Question 0 is first answered wrong and then changed to right. Questions 1 and 2 are
            // right and wrong, for a score of 2 of 3.
            Pick(0, 1); Pick(0, 0); Pick(1, 0); Pick(2, 1);
            // Changing the pick clears the blue mark of the dropped answer and keeps it on the new
            // one.
            Assert.Equal(Color.clear, Answers()[1].blueImage.color);
            Assert.Equal(Color.blue, Answers()[0].blueImage.color);
            var end = GameObject.Find("Game/Questions").GetComponentInChildren<QFP_EndButton>().gameObject;
            // The first click on the end button shows the score and relabels the button "End
            // Game".
            Assert.True(Engine.Click(end));
            Assert.Equal("2/3", Shown("Score"));
            Assert.Equal("End Game", end.GetComponentInChildren<Text>().text);
            // After the reveal, the picked wrong answer of question 2 refuses a click, and its
            // right answer accepts one.
            Assert.False(Engine.Click(Answers()[5].gameObject));
            Assert.True(Engine.Click(Answers()[4].gameObject));
            Assert.Equal(Color.blue, Answers()[5].blueImage.color);
            // Question 2 was answered wrong, so its text is expected in red.
            Assert.Equal(Color.red, GameObject.Find("Game/Questions").GetComponentsInChildren<QFP_QuestionObject>()[2].questionText.color);
            Assert.True(Engine.Click(end));
            AssertEnded(true);
        }

        /// <summary>
        /// 2 of 4 is exactly half and loses; 3 of 4 is over half and wins.
        /// </summary>
        [Theory]
        [InlineData(2, false)]
        [InlineData(3, true)]
        public void QfpScoreOverHalfWins(int rights, bool won)
        {
            StartQfp(4);
            // The first rights questions get answer 0 ("right"), the rest answer 1 ("wrong").
            for (int q = 0; q < 4; q++) Pick(q, q < rights ? 0 : 1);
            var end = GameObject.Find("Game/Questions").GetComponentInChildren<QFP_EndButton>().gameObject;
            Assert.True(Engine.Click(end));
            Assert.Equal(rights + "/4", Shown("Score"));
            Assert.True(Engine.Click(end));
            AssertEnded(won);
        }

        /// <summary>
        /// GetComponentsInChildren walks the hierarchy depth-first, which keeps each question's two
        /// answers next to each other.
        /// </summary>
        static QFP_AnswerObject[] Answers() { return GameObject.Find("Game/Questions").GetComponentsInChildren<QFP_AnswerObject>(); }

        static void Pick(int q, int a) { Assert.True(Engine.Click(Answers()[q * 2 + a].gameObject)); }

        /// <summary>QFP with n questions, each "right" then "wrong".</summary>
        void StartQfp(int n)
        {
            StartGame("QFP", g =>
            {
                var m = g.AddComponent<QFP_QuestionManager>();
                m.questionsTransform = Build.Child(g, "Questions").transform;
                m.totalAnswer = Build.Add<CanvasGroup>(g, "Total");
                // The score panel starts invisible.
                m.totalAnswer.alpha = 0;
                Build.Text(m.totalAnswer.gameObject, "Score");
                m.questionPrefab = Build.Prefab("Games/QFP/Question", q =>
                {
                    var o = q.AddComponent<QFP_QuestionObject>();
                    o.questionText = Build.Text(q, "Text");
                    o.questionImage = Build.Add<Image>(q, "Picture");
                    o.answersTransform = Build.Child(q, "Answers").transform;
                    o.answerPrefab = Build.Prefab("Games/QFP/Answer", a =>
                    {
                        a.AddComponent<Image>(); a.AddComponent<Button>();
                        var ao = a.AddComponent<QFP_AnswerObject>();
                        ao.blueImage = Build.Add<Image>(a, "Blue");
                        ao.blueImage.color = Color.blue;
                        Build.Text(a, "Label");
                    });
                });
                m.endButton = Build.Prefab("Games/QFP/End", e =>
                {
                    e.AddComponent<Image>(); e.AddComponent<Button>(); e.AddComponent<QFP_EndButton>();
                    Build.Text(e, "Label", "Check");
                });
                // Each question holds "right" (correct) at index 0 and "wrong" at index 1.
                for (int i = 0; i < n; i++)
                    m.questions.Add(new QFP_Question { question = "Q" + i, answers = new System.Collections.Generic.List<QFP_Answer> { new QFP_Answer { answer = "right", isCorrect = true }, new QFP_Answer { answer = "wrong" } } });
            });
        }

        [Fact]
        public void JpbTeamsPlayTheBoardToTheWinner()
        {
            var game = StartJpb();
            // Sends the named messages to the game object one after another, in place of the fade
            // and step animation events.
            void Ev(params string[] events) { foreach (var e in events) game.SendMessage(e); }
            var anim = game.GetComponent<Animator>();
            Tap("Start");
            Assert.True(anim.WasTriggered("StartGame"));
            Ev("DoFadeOut", "DoFadeIn", "ToggleAdvButton");
            // Three Adds and one Remove are expected to leave the team count at 2.
            foreach (var b in new[] { "Add", "Add", "Add", "Remove" }) Tap(b);
            Assert.Equal("2", Shown("Count"));
            Tap("Advance");
            Ev("DoFadeOut", "DoFadeIn", "InitializeTEC");
            // Typing in the editing field is expected to rename the first team panel.
            GameObject.Find("Input").GetComponent<InputField>().text = "Lions";
            Assert.Equal("Lions", GameObject.Find("Panels").GetComponentInChildren<Text>().text);
            Tap("Advance");
            Ev("DoFadeOut", "DoFadeIn", "ToggleAdvButton");
            Tap("Q0");
            Ev("DoFadeOut", "DoFadeIn");
            Assert.Equal("Which one barks?", Shown("PQ"));
            Assert.Equal("Animals", Shown("PC"));
            var answers = GameObject.Find("AnswersOrganizer").GetComponentsInChildren<Button>();
            // Q0's answers are "cat" and "dog" with first false, so B is "dog", the right one, and
            // Q0 turns green.
            Assert.Equal("B", answers[1].GetComponentInChildren<Text>().text);
            Assert.True(Engine.Click(answers[1].gameObject));
            Ev("DoFadeIn");
            Assert.Equal(Color.green, GameObject.Find("Q0").GetComponent<Image>().color);
            // These buttons call SetupCorrectScreen(1), AddScore(1) and PassChance on the
            // controllers, then toggle mute.
            Tap("SetupCorrect"); Tap("AddScore"); Tap("Pass"); Tap("Mute");
            Assert.Equal("1 Point to Lions Team !", GameObject.Find("CorrectPanel").GetComponentsInChildren<Text>()[1].text);
            Assert.Equal("1", GameObject.Find("Panels").GetComponentsInChildren<Text>()[1].text);
            // After PassChance, the second team panel's Animator has "Playing" set.
            Assert.True(GameObject.Find("Panels").GetComponentsInChildren<Animator>()[1].GetBool("Playing"));
            // Mute is shown by dimming its image to alpha 0.5.
            Assert.Equal(0.5f, GameObject.Find("Mute").GetComponent<Image>().color.a);
            Tap("Q1");
            Ev("DoFadeOut", "DoFadeIn");
            Engine.Step();
            // The second question has an empty text and shows the bird picture instead; one frame
            // is stepped so the picture is in place.
            Assert.Equal("bird", GameObject.Find("Picture").GetComponent<Image>().sprite.name);
            // Answer B is "fish", wrong for Q1, so Q1 turns red. With both board questions played,
            // "Ended" is triggered.
            Assert.True(Engine.Click(GameObject.Find("AnswersOrganizer").GetComponentsInChildren<Button>()[1].gameObject));
            Assert.Equal(Color.red, GameObject.Find("Q1").GetComponent<Image>().color);
            Assert.True(anim.WasTriggered("Ended"));
            Engine.Run(2.5f);
            // 2.5 of game time after the end, the SoundPlayer's volume is expected to reach 0.
            Assert.Equal(0, SoundPlayer.instance.thisAS.volume);
            AssertEnded(true);
        }

        [Fact]
        public void JpbReplayLoadsSceneZero()
        {
            StartJpb();
            Tap("Replay");
            // Replay must load the scene with build index 0 and bring up a MenuController within
            // RunUntil's limit.
            Assert.True(Engine.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0 && MenuController.instance != null, 5));
        }

        GameObject StartJpb()
        {
            return StartGame("JPB", g =>
            {
                var sm = g.AddComponent<JPB_StepsManager>();
                g.AddComponent<Animator>();
                sm.steps = Enumerable.Range(0, 5).Select(i => Build.Add<CanvasGroup>(g, "Step" + i)).ToArray();
                // Only step 0 starts visible; the others are transparent and take no input until
                // the manager reveals them.
                foreach (var cg in sm.steps.Skip(1)) { cg.alpha = 0; cg.blocksRaycasts = cg.interactable = false; }
                GameObject S(int i) => sm.steps[i].gameObject;
                sm.startButton = Build.Button(S(0), "Start");
                sm.advanceButton = Build.Button(g, "Advance");
                var clip = Resources.Load<AudioClip>("sfx");
                var sp = Build.Add<AudioSource>(g, "Sound").gameObject.AddComponent<SoundPlayer>();
                // Two music slots and five sfx slots, all holding the same clip.
                sp.musics.AddRange(new[] { clip, clip });
                sp.sfx.AddRange(Enumerable.Repeat(clip, 5));
                Build.Button(g, "Mute").gameObject.AddComponent<JPB_MuteButton>();
                var tc = Build.Add<JPB_TeamController>(S(1), "Teams");
                tc.add = Build.Button(S(1), "Add"); tc.remove = Build.Button(S(1), "Remove");
                tc.countTeams = Build.Text(S(1), "Count");
                tc.parentPanel = Build.Child(g, "Panels");
                tc.panelRef = Build.Prefab("Games/JPB/Team", p => { p.AddComponent<Image>(); p.AddComponent<Animator>(); Build.Text(p, "Name"); Build.Text(p, "Score", "0"); });
                Build.Add<JPB_TeamEditingController>(S(2), "Editing").prefabEditingCamp = Build.Prefab("Games/JPB/Field", f =>
                {
                    f.AddComponent<Image>(); f.AddComponent<JPB_EditingFieldBehaviour>();
                    Build.Add<Image>(f, "Color"); Build.Add<InputField>(f, "Input");
                });
                for (int i = 0; i < 2; i++) Build.Button(S(3), "Q" + i).gameObject.AddComponent<JPB_QuestionButtonBehaviour>().questionId = i;
                var qm = Build.Add<Image>(S(4), "QM").gameObject.AddComponent<JPB_QuestionManager>();
                Build.Add<Image>(qm.gameObject, "Picture"); Build.Text(qm.gameObject, "QText");
                qm.answerParent = Build.Child(S(4), "AnswersOrganizer").transform;
                qm.questionPresentation = Build.Child(S(4), "Presentation");
                Build.Text(qm.questionPresentation, "PQ"); Build.Text(qm.questionPresentation, "PC");
                qm.answerPrefab = Build.Prefab("Games/JPB/Answer", a =>
                {
                    a.AddComponent<Image>(); a.AddComponent<Button>(); a.AddComponent<JPB_AnswerButtonBehaviour>();
                    Build.Text(a, "Letter"); Build.Text(a, "Text");
                });
                JPB_QuestionBehaviour Q(string q, string a, string b, bool first) =>
                    new JPB_QuestionBehaviour { questionText = q, answers = new[] { new JPB_AnswerBehaviour(a, first), new JPB_AnswerBehaviour(b, !first) } };
                qm.category = new[] { new JPB_QuestionCategoryBehaviour { categoryName = "Animals",
                    questions = new System.Collections.Generic.List<JPB_QuestionBehaviour> { Q("Which one barks?", "cat", "dog", false), Q("", "bird", "fish", true) } } };
                // The image is attached after the list exists, to the second question, which has
                // no text.
                qm.category[0].questions[1].questionImage = Resources.Load<Sprite>("bird");
                var cp = Build.Child(g, "CorrectPanel");
                Build.Text(cp, "Title", "Correct!"); Build.Text(cp, "Points");
                Build.Button(g, "SetupCorrect", () => qm.SetupCorrectScreen(1));
                Build.Button(g, "AddScore", () => tc.AddScore(1));
                Build.Button(g, "Pass", tc.PassChance);
                Build.Button(g, "Replay").gameObject.AddComponent<JPB_ReplayButton>();
            });
        }
    }

    /// <summary>Prefab-building helpers for the text quizzes.</summary>
    static class TQ
    {
        /// <summary>Buttons Op1..On with labels TextOp1..n; a click sends its label to the game's VerificaResposta (the inspector's listener).</summary>
        public static Button[] Options(GameObject parent, params string[] labels)
        {
            // i counts from 1, so labels[i - 1] goes to Op i.
            return Enumerable.Range(1, labels.Length).Select(i =>
            {
                var b = Build.Button(parent, "Op" + i);
                var l = Build.Text(b.gameObject, "TextOp" + i, labels[i - 1]);
                // SendMessage calls VerificaResposta with the label on every component of the
                // label's root object.
                b.onClick.AddListener(() => l.transform.root.gameObject.SendMessage("VerificaResposta", l));
                return b;
            }).ToArray();
        }

        /// <summary>
        /// GetField finds only public fields, and ?. makes Set do nothing when the type has no
        /// field of that name.
        /// </summary>
        public static void Set(object o, string field, object v) { o.GetType().GetField(field)?.SetValue(o, v); }

        /// <summary>Fills Questoes from rows "statement|right|option1|option2|...": fields named enunciado and certo get
        /// the first two, the other string fields the rest in order.</summary>
        public static void Questions(Component c, params string[] rows)
        {
            // Questoes must be a public field holding a generic IList; its element type gives the
            // rows to create.
            var list = (IList)c.GetType().GetField("Questoes").GetValue(c);
            var t = list.GetType().GetGenericArguments()[0];
            foreach (var row in rows)
            {
                var v = row.Split('|');
                var o = Activator.CreateInstance(t);
                // Options start at v[2]. Once the row runs out, the remaining string fields get
                // "": "It is hot.|sunny" sets only enunciado and certo.
                int k = 2;
                foreach (var f in t.GetFields().Where(f => f.FieldType == typeof(string)))
                    f.SetValue(o, f.Name.ToLower() == "enunciado" ? v[0] : f.Name.ToLower() == "certo" ? v[1] : k < v.Length ? v[k++] : "");
                list.Add(o);
            }
        }

        /// <summary>
        /// The object's name is passed as the assertion message, so a refused click names what was
        /// tapped.
        /// </summary>
        public static void Tap(string name) { Assert.True(Engine.Click(GameObject.Find(name)), name); }

        public static string Shown(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    }
}
